/*
 * Streams every leave batch entry row (PRAB) of the configured companies as a JObject. The list of
 * companies is bound to @Co_List, and the rows are yielded while the connection stays open.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.leave_batch_entries
{
    /// <summary>
    /// Reads every leave batch entry row of the configured companies, for all batches, with no
    /// ordering.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        private readonly string _leaveBatchEntriesQuery = "SELECT * FROM PRAB WITH (NOLOCK) WHERE Co in (@Co_List)";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company number is wrapped as an InClauseValue for the IN clause.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                var objects = conn.QueryForJObjectWithCustomFields(_leaveBatchEntriesQuery, new Dictionary<string, object> { { "@Co_List", companies } });
                // Yielding inside the using block defers closing the connection until enumeration
                // ends.
                foreach(var o in objects)
                {
                    yield return o;
                }
            }
        }
    }
}
