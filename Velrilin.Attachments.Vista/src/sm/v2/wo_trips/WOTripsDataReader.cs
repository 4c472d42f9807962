/*
 * Yields every SMTrip row of each configured company, one company after another in configured
 * order. Each company's rows come from one query filtered by SMCo, run on a connection of its own.
 */
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.sm.v2.wo_trips
{
    /// <summary>
    /// Reads the work order trips (SMTrip) of every configured company for "vista/sm/2/wo_trips".
    /// </summary>
    public class WOTripsDataReader : DataReaderBase
    {
        public WOTripsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            return companyConfigSquashed.Companies.SelectMany(GetTrips);
        }

        /// <summary>
        /// The iterator is lazy, so SelectMany opens the next company's connection only after the
        /// previous company's rows are all read and its connection is disposed.
        /// </summary>
        private IEnumerable<JObject> GetTrips(int company)
        {
            // Rows are ordered by work order and then trip within the company.
            const string query = "select * from SMTrip with (nolock) where SMCo = @SMCo order by SMCo, WorkOrder, Trip";
            using (var conn = GetOpenConnection())
            {
                foreach (var row in conn.QueryForJObjectWithCustomFields(query, new Dictionary<string, object> { { "@SMCo", company } }))
                {
                    yield return row;
                }
            }
        }
    }
}
