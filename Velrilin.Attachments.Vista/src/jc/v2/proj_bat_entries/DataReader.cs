/*
 * Reads rows of the JCPB table as JSON objects in three scopes: all rows for the configured
 * companies, every entry of one batch, or a single entry. Each method opens its own connection and
 * yields rows lazily. Nothing is queried until the caller starts enumerating, and the connection
 * stays open until enumeration ends or the enumerator is disposed.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.proj_bat_entries
{
    public class CostTypeLink
    {
        public int CostType { get; set; }
        public int? LinkProgress { get; set; }
    }
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Passes the settings and logger to DataReaderBase, which supplies GetOpenConnection.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }
        /// <summary>
        /// Override of the DataReaderBase hook. It returns the full JCPB row set for every company
        /// in the squashed company config.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            // Each company number is wrapped as an InClauseValue. The list is bound to @Co_List,
            // which the query uses inside IN (...).
            List<DbConnectionExtensions.InClauseValue> companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue
            {
                Value = a
            }).ToList();

            using (var conn = GetOpenConnection())
            {
                // NOLOCK reads without taking shared locks, so rows from uncommitted transactions
                // can appear. This query has no ORDER BY, so rows come back in no set order.
                var objects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM [JCPB] WITH (NOLOCK) 
                        WHERE Co in (@Co_List)",
                    parameters: new Dictionary<string, object>
                    {
                        { "@Co_List", companies }
                    }
                    , timeout: 60);

                // Yielding inside the using block ties the connection's lifetime to the
                // enumeration. If a caller stops early and never disposes the enumerator, the
                // connection stays open.
                foreach (var obj in objects)
                    yield return obj;

            }
        }
        /// <summary>
        /// Looks up one entry by Co, Mth, BatchId and BatchSeq. The result is a sequence, so a
        /// missing entry gives an empty sequence rather than null. mth is bound as a string, so the
        /// database does the conversion to its column type.
        /// </summary>
        public IEnumerable<JObject> GetBatchEntry(int company, string mth, int batchId, int batchSeq)
        {
            using (var conn = GetOpenConnection())
            {
                var objects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCPB WITH (NOLOCK) 
                        WHERE Co = @Co
                            and Mth = @Mth
                            and BatchId = @BatchId
                            and BatchSeq = @BatchSeq
                        ORDER BY Co, Mth, BatchId, BatchSeq"
                    , parameters: new Dictionary<string, object>
                    {
                        { "@Co", company },
                        { "@Mth", mth },
                        { "@BatchId", batchId },
                        { "@BatchSeq", batchSeq }
                    }
                    , timeout: 60);

                foreach (var obj in objects)
                    yield return obj;

            }
        }
        /// <summary>
        /// Returns all entries of one batch in BatchSeq order. The WHERE clause fixes Co, Mth and
        /// BatchId, so only the last ORDER BY column changes the order.
        /// </summary>
        public IEnumerable<JObject> GetBatchEntries(int company, string mth, int batchId)
        {
            using (var conn = GetOpenConnection())
            {
                var objects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCPB WITH (NOLOCK) 
                        WHERE Co = @Co
                            and Mth = @Mth
                            and BatchId = @BatchId
                        ORDER BY Co, Mth, BatchId, BatchSeq"
                    , parameters: new Dictionary<string, object>
                    {
                        { "@Co", company },
                        { "@Mth", mth },
                        { "@BatchId", batchId }
                    }
                    , timeout: 60);

                foreach (var obj in objects)
                    yield return obj;

            }
        }
    }

}
