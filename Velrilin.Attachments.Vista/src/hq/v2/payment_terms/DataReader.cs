/*
 * Streams every HQPT row as a JSON object ordered by PayTerms. It uses one connection that stays
 * open only while the caller enumerates.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.payment_terms
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override System.Collections.Generic.IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Nothing here filters by company, so every caller gets the same full table
                // whatever config is passed in.
                foreach (var p in conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQPT WITH (NOLOCK)
                    ORDER BY PayTerms"))
                {
                    yield return p;
                }
            }
        }
    }
}
