/*
 * Streams every cost-type row of the configured companies from vSMCostType, with custom fields, as
 * JSON objects for the cache. The query has no ORDER BY, so rows arrive in whatever order the
 * database returns them.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Vista.sm.v2.cost_types {
    public class DataReader : DataReaderBase {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            var query = @"
                select * 
                from vSMCostType with (nolock)
                where SMCo in (@SMCoList)
            ";

            // Each company number becomes an InClauseValue bound to @SMCoList in the IN clause.
            var SMCoList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

            var parameters = new Dictionary<string, object> { {"@SMCoList", SMCoList} };

            var results = GetOpenConnection().QueryForJObjectWithCustomFields(query, parameters);
            foreach (var result in results) {
                yield return result;
            }
        }

    }


}
