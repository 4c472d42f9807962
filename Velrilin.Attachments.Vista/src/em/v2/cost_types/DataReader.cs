/*
 * Streams all columns of the EMCT rows for the configured EM groups as JSON objects, ordered by
 * EMGroup and CostType. The connection from DataReaderBase is opened only when enumeration begins
 * and is disposed when enumeration ends.
 */
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.em.v2.cost_types
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.cost_types.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The groups are bound as parameter values for the IN clause rather than written
                // into the SQL text.
                var emGroups = companyConfigSquashed.EMGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

                var viewpointTypes = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMCT WITH (NOLOCK)
    WHERE EMGroup in (@EMGroup_List)
    ORDER BY EMGroup, CostType
    ", new Dictionary<string, object>()
                {
                    {"@EMGroup_List", emGroups },
                });

                // No property handlers are supplied to this query, unlike the cost codes reader,
                // so rows are yielded as the query returns them.
                foreach (var item in viewpointTypes)
                {
                    yield return item;
                }
            }
        }
    }
}
