/*
 * Streams the batch headers (HQBC) of the configured companies, limited to the 'PR Leave' source,
 * as JObjects. The company list binds to @Co_List, and rows are yielded while the connection is
 * open.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.leave_batches
{
    /// <summary>
    /// Reads batch headers whose Source is 'PR Leave', for the configured companies.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// HQBC holds batches from every source, so the Source filter is what limits this to leave
        /// batches.
        /// </summary>
        private string _leaveBatchesQuery =
            @"select * from HQBC with (nolock) where Co in (@Co_List) and Source = 'PR Leave'";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company number becomes an InClauseValue bound as @Co_List.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                var objects = conn.QueryForJObjectWithCustomFields(_leaveBatchesQuery, new Dictionary<string, object> { { "@Co_List", companies } });
                // The connection closes only when the caller finishes or disposes the enumeration.
                foreach (var o in objects)
                {
                    yield return o;
                }
            }
        }
    }
}
