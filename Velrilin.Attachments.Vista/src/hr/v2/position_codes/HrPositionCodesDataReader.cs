/*
 * Streams every HRPC row whose HRCo is among the configured companies, as JSON objects ordered by
 * HRCo then PositionCode. GetViewpointObjects is the DataReaderBase override; it opens its own
 * connection and yields the rows one at a time.
 */
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.hr.v2.position_codes
{
    public class HrPositionCodesDataReader : DataReaderBase
    {
        /// <summary>
        /// NOLOCK reads without taking shared locks, so rows from uncommitted transactions can
        /// appear in the result.
        /// </summary>
        private const string QUERY_HRPC = @"
            SELECT * 
            FROM 
	            HRPC WITH (NOLOCK)
            WHERE 
	            HRCo IN (@HRCoList)
            ORDER BY
	            HRCo, PositionCode";

        public HrPositionCodesDataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var items = companyConfigSquashed.Companies.Select(c => new InClauseValue { Value = c }).ToList();
            using (var conn = GetOpenConnection())
            {
                var objs = conn.QueryForJObjectWithCustomFields(QUERY_HRPC, new Dictionary<string, object>
                {
                    ["@HRCoList"] = items
                });
                foreach (var o in objs)
                {
                    // As an iterator, the method runs nothing until it is enumerated, and the
                    // connection stays open until enumeration ends or the enumerator is disposed.
                    yield return o;
                }
            }
        }
    }
}
