/*
 * Reads service management work orders per company as JSON objects, each with its SMWorkOrderScope
 * rows nested under "ScopeDetails". An optional minimum work order number from
 * WorkOrderNumberFilterConfig narrows both the order query and the scope query. Scopes are matched
 * to orders on SMCo and WorkOrder, and those two keys are stripped from each nested scope.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.sm.v2.work_orders
{
    public class DataReader : DataReaderBase
    {
        private readonly ILogger _logger;
        private readonly WorkOrderNumberFilterConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, WorkOrderNumberFilterConfig config) : base(systemConfig, logger)
        {
            _logger = logger;
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // SelectMany is lazy, so each company's connection is opened only when its work orders
            // start being enumerated.
            return companyConfigSquashed.Companies.SelectMany(GetWorkOrder);
        }

        public IEnumerable<JObject> GetWorkOrder(int company)
        {
            // The one WHERE fragment is shared by both queries so scopes are filtered exactly like
            // their orders. With MinimumWorkOrderNumber 1000 it becomes "SMCo = @SMCo AND
            // WorkOrder >= @ConfigWorkOrder".
            string where = "SMCo = @SMCo";
            var parameter = new Dictionary<string, object>
            {
                {"@SMCo", company}
            };

            if (_config.MinimumWorkOrderNumber is not null)
            {
                parameter.Add("@ConfigWorkOrder", _config.MinimumWorkOrderNumber.Value);
                where += " AND WorkOrder >= @ConfigWorkOrder";
            }

            // Interpolation inserts only the fixed WHERE fragment. Company and minimum number
            // reach SQL as parameters.
            string query = $@"
                select * 
                from SMWorkOrder with (nolock)
                where {where}
                order by SMCo, WorkOrder
            ";

            string childQuery = $@"
                select *
                from SMWorkOrderScope with (nolock)
                where {where}
                order by SMCo, WorkOrder, Scope
            ";

            // The connection stays open until the caller finishes enumerating this iterator or
            // disposes it.
            using (SqlConnection connection = GetOpenConnection())
            {
                IEnumerable<JObject> objects = JoinParentAndChildren(
                    connection.QueryForJObjectWithCustomFields(query, parameter),
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "ScopeDetails",
                        Child = connection.QueryForJObjectWithCustomFields(childQuery, parameter),
                        Match = (w, s) => JToken.DeepEquals(w["SMCo"], s["SMCo"]) && JToken.DeepEquals(w["WorkOrder"], s["WorkOrder"]),
                        ChildPropertiesToRemove = new List<string> { "SMCo", "WorkOrder" }
                    });

                foreach (JObject jObject in objects)
                {
                    yield return jObject;
                }
            }
        }
    }
}
