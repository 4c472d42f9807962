/*
 * Streams every HQHC row as a JSON object ordered by HoldCode. One connection opens when
 * enumeration starts and closes when it ends.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.hold_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override System.Collections.Generic.IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // WITH (NOLOCK) reads without taking shared locks, so rows that other transactions
                // are still writing may appear in the output.
                foreach (var p in conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQHC WITH (NOLOCK) 
                    ORDER BY HoldCode"))
                {
                    yield return p;
                }
            }
        }
    }
}
