/*
 * Streams the pay category rows (table APPC) of the configured companies as JSON objects. The base
 * class consumes them through this GetViewpointObjects override.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Dapper;
using System.Data.SqlClient;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.pay_categories
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            // Because the method is an iterator, the connection opens only when enumeration
            // starts. It stays open until the caller finishes or disposes the enumeration.
            using (var conn = GetOpenConnection())
            {   var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // Each company becomes one InClauseValue bound to @APCo_List for the IN filter.
                // Rows come back sorted by company, then by pay category.
                var results =
                    conn.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM APPC WITH (NOLOCK)
                    WHERE APCo in (@APCo_List)
                    ORDER BY APCo, PayCategory
                    ",
                        new Dictionary<string, object>()
                        {
                            { "@APCo_List", companies }

                        });

                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
