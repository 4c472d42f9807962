/*
 * Reads service management work order quotes as JSON objects, each with its scope rows nested
 * under a "ScopeDetails" property. GetWorkOrderQuoteFromID returns a single quote by its row ID.
 * GetViewpointObjects streams every quote for each configured company. Both paths run a child
 * query and a parent query on one connection and join them on SMCo and WorkOrderQuote. All reads
 * use NOLOCK.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.sm.v2.work_order_quotes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }


        /// <summary>
        /// Parents for one company, ordered the same way as the child query below.
        /// </summary>
        const string _parentQuery =
        @"
            SELECT
                *
            FROM
                SMWorkOrderQuoteExt WITH(NOLOCK)
                WHERE SMCo = @SMCo
            ORDER BY
                SMCo,
                WorkOrderQuote
        ";


        /// <summary>
        /// Scopes are reached through SMWorkOrderQuoteExt, so only scopes whose quote exists there
        /// for the company are returned.
        /// </summary>
        const string _childQuery =
        @"
            SELECT
                s.*
            FROM
                SMWorkOrderQuoteExt e WITH(NOLOCK)
            JOIN
                SMWorkOrderQuoteScope s WITH(NOLOCK)
            ON
                e.SMCo = s.SMCo AND
                e.WorkOrderQuote = s.WorkOrderQuote
            WHERE e.SMCo = @SMCo
            ORDER BY
                e.SMCo,
                e.WorkOrderQuote
        ";


        /// <summary>
        /// Selects at most the quote rows carrying the given SMWorkOrderQuoteID.
        /// </summary>
        const string _parentQueryFromID =
        @"
            SELECT
                *
            FROM
                SMWorkOrderQuoteExt WITH(NOLOCK)
            WHERE
                SMWorkOrderQuoteID = @SMWorkOrderQuoteID
            ORDER BY
                SMCo,
                WorkOrderQuote
        ";


        /// <summary>
        /// The scope table is filtered through the joined quote row, so the ID selects that quote's
        /// scopes.
        /// </summary>
        const string _childQueryFromID =
        @"
            SELECT
                s.*
            FROM
                SMWorkOrderQuoteExt e WITH(NOLOCK)
            JOIN
                SMWorkOrderQuoteScope s WITH(NOLOCK)
            ON
                e.SMCo = s.SMCo AND
                e.WorkOrderQuote = s.WorkOrderQuote
            WHERE
                e.SMWorkOrderQuoteID = @SMWorkOrderQuoteID
            ORDER BY
                e.SMCo,
                e.WorkOrderQuote
        ";


        public JObject GetWorkOrderQuoteFromID(int workOrderQuoteID)
        {
            using (SqlConnection connection = GetOpenConnection())
            {
                Dictionary<string, object> parameters = new()
                {
                     { "@SMWorkOrderQuoteID", workOrderQuoteID}
                };
                // The same parameter dictionary feeds both queries.
                var children = connection.QueryForJObjectWithCustomFields(_childQueryFromID, parameters).ChildForJoin().ParentProperty("ScopeDetails").MatchingProperties("SMCo", "WorkOrderQuote");
                // First() throws InvalidOperationException when no quote has the given ID.
                return connection.QueryForJObjectWithCustomFields(_parentQueryFromID, parameters).JoinChildren(children).First();
            }
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // This is an iterator, so one connection serves all companies. It is opened on the
            // first MoveNext and disposed when enumeration ends or the enumerator is disposed.
            using (SqlConnection connection = GetOpenConnection())
            {
                foreach (int company in companyConfigSquashed.Companies)
                {
                    Dictionary<string, object> parameters = new()
                    {
                     { "@SMCo", company}
                    };
                    // Children are matched to parents on both SMCo and WorkOrderQuote, then placed
                    // under ScopeDetails.
                    var children = connection.QueryForJObjectWithCustomFields(_childQuery, parameters).ChildForJoin().ParentProperty("ScopeDetails").MatchingProperties("SMCo", "WorkOrderQuote");
                    foreach (JObject item in connection.QueryForJObjectWithCustomFields(_parentQuery, parameters).JoinChildren(children))
                    {
                        yield return item;
                    }

                }
            }

        }

    }
}
