using System.Collections.Generic;
using System.Data.SqlClient;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.leave_batch_entries
{
    /// <summary>
    /// Reads every leave batch entry row, for all companies and batches, with no filter or
    /// ordering.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// NOLOCK can return uncommitted entries belonging to batches still being edited.
        /// </summary>
        private readonly string _leaveBatchEntriesQuery = "SELECT * FROM PRAB WITH (NOLOCK)";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var objects = conn.QueryForJObjectWithCustomFields(_leaveBatchEntriesQuery);
                foreach(var o in objects)
                {
                    yield return o;
                }
            }
        }
    }
}
