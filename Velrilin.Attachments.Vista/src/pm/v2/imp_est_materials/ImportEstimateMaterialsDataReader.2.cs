/*
 * Streams every PMWM row whose PMCo is one of the configured companies, returning each row as a
 * JObject through a lazy iterator, so rows are produced only as the caller enumerates them.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pm.v2.imp_est_materials
{
    public class ImportEstimateMaterialsDataReader : DataReaderBase
    {
        public ImportEstimateMaterialsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var companyConfigList = companyConfigSquashed.Companies
                .Select(c => new DbConnectionExtensions.InClauseValue { Value = c })
                .ToList();
            // The method yields inside this using block, so the connection stays open until the
            // caller finishes enumerating or disposes the enumerator. NOLOCK lets the read run
            // without taking shared locks, and the query times out after 60 seconds.
            using (var conn = GetOpenConnection())
            {
                var records = conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                     FROM PMWM
                        WITH (NOLOCK)
                     WHERE
                        PMCo IN (@PMCoList)
                ",
                    new Dictionary<string, object> { { "@PMCoList", companyConfigList } }, commandTimeout: 60);
                foreach (var record in records)
                    yield return record;
            }
        }
    }
}
