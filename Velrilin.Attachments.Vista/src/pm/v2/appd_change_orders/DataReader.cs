/*
 * Reads approved change orders from a Viewpoint database and nests their line items and estimate
 * details into each order as JSON. Each read opens its own connection and queries orders, line
 * items and estimate details separately. It then joins estimate details into line items on PMCo,
 * Project, ACO and ACOItem, and joins those line items into orders on PMCo, Project and ACO. The
 * bulk read streams results for a set of companies. The two single reads select by an ACO key, and
 * one of them runs inside a transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so nothing is queried until enumeration starts. The connection
        /// stays open until the caller finishes enumerating or disposes the enumerator.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var companies = companyConfigSquashed.Companies;

            using (var connection = GetOpenConnection())
            {
                var approvedChangeOrders = ApprovedChangeOrderDataAccess.QueryByCompaniesWithCustomFields(connection, companies);
                var lineItems = LineItemsDataAccess.QueryByCompaniesWithCustomFields(connection, companies);
                var estimateDetails = EstimateDetailsDataAccess.QueryByCompanies(connection, companies);

                // Line items and estimate details are fetched for whole companies and matched to
                // orders only in memory by the join.
                var approvedChangeOrdersList = JoinParentAndChildren(approvedChangeOrders, lineItems, estimateDetails);

                foreach (var item in approvedChangeOrdersList)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Reads one order by its key and returns the first joined object, or null when the join
        /// yields none.
        /// </summary>
        public JObject GetViewpointObject(AcoKey acoKey)
        {
            using (var connection = GetOpenConnection())
            {
                var order = ApprovedChangeOrderDataAccess.QueryByNaturalKeyWithCustomFields(acoKey, connection);
                // The single order is wrapped in a list so the same join used for the bulk read
                // can be applied to it.
                var approvedChangeOrders = new List<JObject> { order };
                var lineItems = LineItemsDataAccess.QueryByAcoWithCustomFields(connection, acoKey);
                var estimateDetails = EstimateDetailsDataAccess.QueryByAcoWithCustomFields(connection, acoKey);
                var result = JoinParentAndChildren(approvedChangeOrders, lineItems, estimateDetails);
                return result.FirstOrDefault();
            }
        }

        /// <summary>
        /// Joins lineItems with estimateDetails and finally approvedChangeOrders with the joined lineItems
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(
            IEnumerable<JObject> approvedChangeOrders,
            IEnumerable<JObject> lineItems,
            IEnumerable<JObject> estimateDetails)
        {
            // Estimate details are joined first so each line item already carries its details when
            // line items are attached to orders.
            var lineItemsEstimateDetailsJoined =
                this.JoinParentAndChildren(
                    lineItems,
                    GetChildForJoin(estimateDetails, "EstimateDetails", new[] { "PMCo", "Project", "ACO", "ACOItem" }));

            return
                this.JoinParentAndChildren(
                    approvedChangeOrders,
                    GetChildForJoin(
                        lineItemsEstimateDetailsJoined,
                        "LineItems",
                        new[] { "PMCo", "Project", "ACO" }));
        }

        /// <summary>
        /// Builds join settings whose match treats a parent and child as related when every listed
        /// property is deep-equal. For example, a line item with PMCo 1, Project P1, ACO A1 and
        /// ACOItem 2 matches only estimate details with those same four values. The same properties
        /// are also listed for removal from the child.
        /// </summary>
        private ChildForJoin GetChildForJoin(IEnumerable<JObject> child, string parentPropertyNameToCreate, string[] commonProperties)
        {
            return new ChildForJoin
            {
                Child = child,
                ParentPropertyNameToCreate = parentPropertyNameToCreate,
                ChildPropertiesToRemove = commonProperties.ToList(),
                Match = (p, c) => commonProperties.All(prop => JToken.DeepEquals(p[prop], c[prop]))
            };
        }

        /// <summary>
        /// Gives the same nested shape as GetViewpointObject, but all reads share one transaction,
        /// and line items come from a natural-key query rather than the ACO query.
        /// </summary>
        public JObject GetApprovedChangeOrderByNaturalKey(AcoKey naturalKey)
        {
            using (var connection = GetOpenConnection())
            {
                using (var transaction = connection.BeginTransaction())
                {
                    var order = ApprovedChangeOrderDataAccess.QueryByNaturalKeyWithCustomFields(naturalKey, connection, transaction);
                    var approvedChangeOrders = new List<JObject>() { order };

                    // The order, line items and estimate details are all read through the
                    // transaction.
                    var lineItems = LineItemsDataAccess.QueryByNaturalKeyWithCustomFields(transaction, naturalKey);
                    var estimateDetails = EstimateDetailsDataAccess.QueryByAcoWithCustomFields(connection, naturalKey, transaction);

                    // Same two-step join as the private helper: estimate details go into line
                    // items first, then line items go into the order.
                    var lineItemsEstimateDetailsJoined =
                        this.JoinParentAndChildren(
                            lineItems,
                            GetChildForJoin(estimateDetails, "EstimateDetails", new[] { "PMCo", "Project", "ACO", "ACOItem" }));

                    var result =
                        this.JoinParentAndChildren(
                            approvedChangeOrders,
                            GetChildForJoin(
                                lineItemsEstimateDetailsJoined,
                                "LineItems",
                                new[] { "PMCo", "Project", "ACO" }));
                    // Returns null if the join produces no order.
                    return result.FirstOrDefault();
                }
            }
        }
    }
}
