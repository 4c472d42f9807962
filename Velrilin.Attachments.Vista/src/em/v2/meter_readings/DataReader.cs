/*
 * Streams EMMR rows for the given companies as JObjects for the meter_readings cache endpoint. One
 * query filters EMCo against the whole company list and uses the NOLOCK hint, so it takes no
 * shared locks. The connection stays open while the caller enumerates and is disposed when
 * enumeration finishes or the enumerator is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.em.v2.meter_readings
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.meter_readings.ObjectCacheEndpoint;

        private const string SqlString = "SELECT * FROM [EMMR] WITH (NOLOCK) WHERE EMCo in (@EMCo_List)";

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// Reads the meter readings of the configured companies, with custom fields, in one query.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company is wrapped in an InClauseValue, and the list is bound to
                // @EMCo_List, so the single IN placeholder covers every company in the squashed
                // config.
                foreach (var o in conn.QueryForJObjectWithCustomFields(SqlString, new Dictionary<string, object> { { "@EMCo_List", companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList() } }))
                {
                    yield return JObject.FromObject(o);
                }
            }
        }
    }
}
