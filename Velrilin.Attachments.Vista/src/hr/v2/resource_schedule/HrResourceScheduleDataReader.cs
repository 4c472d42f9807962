/*
 * Streams HR resource schedule rows from HRES as JSON objects for the configured companies,
 * handing them to the base reader through the GetViewpointObjects override.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.hr.v2.resource_schedule
{
    public class HrResourceScheduleDataReader : DataReaderBase
    {
        /// <summary>
        /// Rows come ordered by company and then HRRef, so a resource's rows are adjacent; NOLOCK
        /// reads without shared locks, so uncommitted rows may appear.
        /// </summary>
        const string QUERY_HRES = @"
            SELECT * 
            FROM 
                HRES WITH (NOLOCK)
            WHERE 
                HRCo IN (@HRCoList)
            ORDER BY
                HRCo, HRRef";

        public HrResourceScheduleDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var InClauseValueList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();
            var parms = new Dictionary<string, object>()
            {
                { "@HRCoList", InClauseValueList }
            };
            // The connection stays open for the whole enumeration and is disposed when the caller
            // finishes iterating or disposes the enumerator.
            using (var conn = GetOpenConnection())
            {
                foreach (var item in conn.QueryForJObjectWithCustomFields(sql: QUERY_HRES, parms))
                {
                    yield return item;
                }
            }
        }
    }
}
