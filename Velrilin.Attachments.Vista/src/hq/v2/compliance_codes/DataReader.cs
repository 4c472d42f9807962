/*
 * Streams every HQCP row, ordered by CompCode, as JObjects that include custom fields. The rows
 * are yielded inside the using block, so the connection stays open until the caller finishes or
 * disposes of the enumeration.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;

using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.hq.v2.compliance_codes;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hq.v2.compliance_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // No WHERE clause is applied, so the rows do not depend on companyConfigSquashed.
                var objects = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM HQCP WITH (NOLOCK) 
    ORDER BY CompCode"
                );
                foreach (var o in objects)
                {
                    yield return o;
                }
            }
        }
    }
}
