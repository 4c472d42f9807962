/*
 * Reads the payroll template rows (PRTM) of the configured companies, ordered by company and
 * template, and streams each one as a JObject. The company list binds to @PRCo_List, and rows are
 * yielded inside the using block, so the connection lives until enumeration ends.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.templates
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // This query has no NOLOCK hint, so it reads under the connection's default isolation
            // level.
            const string templatesQuery = @"select * from PRTM 
where PRCo in (@PRCo_List)  
order by PRCo, Template";

            using (var conn = GetOpenConnection())
            {
                // Each company number becomes an InClauseValue, and the list is the single value
                // of @PRCo_List.
                var companyNumberList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue {Value = a}).ToList();

                var objects = conn.QueryForJObjectWithCustomFields(templatesQuery
                    , new Dictionary<string, object>
                    {
                        {"@PRCo_List", companyNumberList}
                    }
                );
                // Each row is handed out as it is enumerated, and the connection is disposed only
                // after the last one or when the caller disposes the enumerator.
                foreach (var q in objects)
                {
                    yield return q;
                }
            }
        }
    }
}
