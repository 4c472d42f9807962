/*
 * Reads every row of HQUM, sorted by UM, and yields each as a JObject with no company filter and
 * no nested children.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Vista;

namespace Velrilin.Attachments.Vista.hq.v2.unit_of_measures
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Opened inside an iterator, so the connection exists only while the caller is
            // enumerating and is disposed when enumeration stops.
            using (var conn = this.GetOpenConnection())
            {
                // The NOLOCK hint skips shared locks, so rows still uncommitted elsewhere may
                // appear in the results.
                var viewpointObjects = conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQUM WITH (NOLOCK)
                    ORDER BY UM",
                    timeout: 60);

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
