/*
 * Streams every project manager row from JCMP for all configured companies in a single query,
 * ordered by JCCo and ProjectMgr.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.project_managers
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number is wrapped as an InClauseValue so the list can be bound to
            // @JCCo_List in the IN clause.
            var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

            // One connection serves all companies and is disposed when enumeration ends or the
            // caller stops early.
            using (SqlConnection conn = GetOpenConnection())
            {
                var jsonResults = conn
                    .QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCMP WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        ORDER BY JCCo, ProjectMgr"
                        , new Dictionary<string, object> { { "@JCCo_List", companies } });
                foreach (var jObject in jsonResults)
                {
                    yield return jObject;
                }
            }
        }
    }
}
