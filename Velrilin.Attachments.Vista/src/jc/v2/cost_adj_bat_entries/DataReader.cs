/*
 * Reads JCCB cost adjustment batch rows as JObjects, either for every company in a squashed
 * company config or for a single KeyID. Each query runs inside an iterator that opens its own
 * connection. That connection stays open until the caller finishes enumerating or disposes the
 * enumerator.
 */
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_bat_entries
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // SelectMany runs one query and one connection per company, in turn, as enumeration
            // reaches that company; no companies yields an empty sequence.
            return companyConfigSquashed.Companies.SelectMany(GetCostAdjustmentBatchEntriesForCompany);
        }

        private IEnumerable<JObject> GetCostAdjustmentBatchEntriesForCompany(int company)
        {
            using (var connection = GetOpenConnection())
            {
                // NOLOCK reads without taking shared locks, so rows from uncommitted transactions
                // can appear.
                var jccbs = connection.QueryForJObjectWithCustomFields("SELECT * FROM JCCB WITH (NOLOCK) WHERE Co = @Co", new Dictionary<string, object> { { "@Co", company } });

                foreach (var jccb in jccbs)
                {
                    yield return jccb;
                }
            }
        }

        /// <summary>
        /// Returns every JCCB row with the given KeyID, or an empty sequence when none match.
        /// </summary>
        public IEnumerable<JObject> GetCostAdjustmentBatchEntriesForKeyId(int keyId)
        {
            using (var connection = GetOpenConnection())
            {
                var jccbs = connection.QueryForJObjectWithCustomFields("SELECT * FROM JCCB WITH (NOLOCK) WHERE KeyID = @keyId", new Dictionary<string, object> { { "@keyId", keyId } });

                foreach (var jccb in jccbs)
                {
                    yield return jccb;
                }
            }
        }
    }
}
