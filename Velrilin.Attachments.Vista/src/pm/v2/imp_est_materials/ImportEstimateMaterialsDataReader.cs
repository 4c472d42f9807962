/*
 * Reads every PMWM row whose PMCo is one of the configured companies and yields each as a JObject.
 * The rows are read through the same data-reader base and IN-clause parameter style as the other
 * readers.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pm.v2.imp_est_materials {
    public class ImportEstimateMaterialsDataReader : DataReaderBase {
        public ImportEstimateMaterialsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            // One InClauseValue per company, passed as the value of @PMCoList.
            var inClauseValues = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue {
                Value = c
            }).ToList();

            // Opened inside the iterator, so no connection is made until the caller starts
            // enumerating.
            using (var conn = GetOpenConnection()) {
                var query = @"SELECT *
                     FROM PMWM
                        WITH (NOLOCK)
                     WHERE
                        PMCo IN (@PMCoList)
                ";

                var parameters = new Dictionary<string, object> {
                    { "@PMCoList", inClauseValues }
                };

                // Sets a 60-second command timeout, which the potential-projects reader does not
                // pass; row order is unspecified because the query has no ORDER BY.
                foreach (var o in conn.QueryForJObjectWithCustomFields(query, parameters, timeout: 60)) {
                    yield return o;
                }
            }
        }
    }
}
