/*
 * Reads every row of HQRC, sorted by ReasonCode, and yields each as a JObject. There is no company
 * filter or join, so every reason code in the table is returned.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.hq.v2.reason_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection lives inside the iterator, so it stays open for as long as the caller
            // is still enumerating the returned rows.
            using (var conn = this.GetOpenConnection())
            {
                // The NOLOCK hint avoids waiting on writers but may return uncommitted rows.
                var viewpointObjects = conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQRC WITH (NOLOCK)
                    ORDER BY ReasonCode",
                    timeout: 60);

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
