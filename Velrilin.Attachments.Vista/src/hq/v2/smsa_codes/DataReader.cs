/*
 * Reads every row of HQSM, sorted by SMSACode, and yields each as a JObject with no filter or join
 * applied.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.hq.v2.smsa_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because this sits in an iterator, the connection opens only once the caller begins
            // enumerating and closes when enumeration ends or is abandoned.
            using (var conn = this.GetOpenConnection())
            {
                // Reading with NOLOCK can return rows from transactions that are not yet
                // committed.
                var viewpointObjects = conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQSM WITH (NOLOCK)
                    ORDER BY SMSACode",
                    timeout: 60);

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
