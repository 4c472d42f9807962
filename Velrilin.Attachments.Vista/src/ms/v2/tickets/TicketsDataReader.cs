/*
 * Streams every MSTH ticket row for each configured company as JSON, with custom fields included.
 * A single connection serves every company. Because the rows are yielded inside the using block,
 * that connection stays open until enumeration finishes or the enumerator is disposed.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ms.v2.tickets
{
    public class TicketsDataReader : DataReaderBase
    {
        public TicketsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }


        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var company in companyConfigSquashed.Companies)
                {
                    // The query has no ORDER BY and no NOLOCK hint, so rows come back in whatever
                    // order the server returns them, and under the default locking.
                    foreach (var ticket in conn.QueryForJObjectWithCustomFields("SELECT * FROM MSTH WHERE MSCo = @MSCo", new Dictionary<string, object>()
                    {
                        { "@MSCo", company },
                    }))
                    {
                        yield return ticket;
                    }
                }
            }
        }
    }
}
