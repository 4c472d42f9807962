/*
 * Reads all SMAgreementService rows of each configured company as JSON objects. It runs one query
 * per company and streams the rows, ordered by agreement, version and service within each company.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.sm.v2.ag_services
{
    public class AGServicesDataReader : DataReaderBase
    {
        public AGServicesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// SelectMany is lazy, so a company's query runs only once the previous company's rows have
        /// been consumed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            return companyConfigSquashed.Companies.SelectMany(GetAGServices);
        }

        private IEnumerable<JObject> GetAGServices(int company)
        {
            string query = $@"select * from SMAgreementService with (nolock) where SMCo = @SMCo order by SMCo, Agreement, Version, Service";
            // The connection stays open while rows are yielded and closes when the caller finishes
            // or stops enumerating.
            using (var conn = GetOpenConnection())
            {
                foreach (var row in conn.QueryForJObjectWithCustomFields(query, new Dictionary<string, object>() { { "@SMCo", company } }))
                {
                    yield return row;
                }
            }
        }
    }
}
