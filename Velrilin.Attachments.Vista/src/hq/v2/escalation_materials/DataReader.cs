/*
 * Streams every HQPM row as a JSON object, sorted by index key, then by material group and by
 * material. One connection is held open for the life of the enumeration.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.escalation_materials
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override System.Collections.Generic.IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each row goes to the caller as the loop reaches it, and disposing the enumerator
                // early closes the connection through the using block.
                foreach (var p in conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQPM WITH (NOLOCK) 
                    ORDER BY Country, State, PriceIndex, MatlGroup, FinishedMatl, ComponentMatl"))
                {
                    yield return p;
                }
            }
        }
    }
}
