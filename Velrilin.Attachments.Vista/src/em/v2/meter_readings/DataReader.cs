using System.Collections.Generic;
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

        /// <summary>
        /// NOLOCK reads without taking shared locks, so rows from uncommitted transactions may be
        /// returned.
        /// </summary>
        private const string SqlString = "SELECT * FROM [EMMR] WITH (NOLOCK)";

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger)
            : base(systemConfig, logger)
        { }

        /// <summary>
        /// Reads all meter readings, with custom fields, in one query. The parameter is not used,
        /// so no filter by company is applied.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection stays open until the caller finishes or disposes of the enumeration,
            // because the method yields rows lazily.
            using (var conn = GetOpenConnection())
            {
                foreach (var o in conn.QueryForJObjectWithCustomFields(SqlString))
                {
                    yield return JObject.FromObject(o);
                }
            }
        }
    }
}
