/*
 * Streams HR salary history rows from HRSH as JSON objects for the configured companies, through
 * the base reader's GetViewpointObjects override.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.hr.v2.resource_slry_histry
{
    public class ResourceSlryHistryDataReader : DataReaderBase
    {
        /// <summary>
        /// No ORDER BY is given, so row order is whatever the server returns.
        /// </summary>
        const string QUERY = @"SELECT * FROM HRSH WITH (NOLOCK) WHERE HRCo in (@CoList)";

        public ResourceSlryHistryDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The placeholder here is named @CoList, so the dictionary key below must match that
            // name in the query text.
            var InClauseValueList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();
            var parms = new Dictionary<string, object>()
            {
                { "@CoList", InClauseValueList }
            };
            using (var conn = GetOpenConnection())
            {
                // Rows are yielded one at a time while the connection from GetOpenConnection
                // remains open.
                foreach (var item in conn.QueryForJObjectWithCustomFields(sql: QUERY, parms))
                {
                    yield return item;
                }
            }
        }
    }
}
