/*
 * Streams accounts-receivable batch entry lines from the ARBL table as JObjects. It can return all
 * lines of one company whose batch header in HQBC has the source 'AR Invoice' or 'AR Receipt', all
 * lines of one batch, or the lines of one batch sequence. GetViewpointObjects walks each
 * configured company and yields from the company-wide overload. Every overload opens its own
 * connection, picks a query and parameter set, and hands them to RunQuery, which attaches
 * per-column operations before running the query through QueryForJObjectWithCustomFields. All
 * results are yielded lazily, so no query runs until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entry_lines
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Company-wide query. The inner join on Co, Mth and BatchId keeps only lines whose batch
        /// header has one of the two AR sources, and NOLOCK reads without taking shared locks, so
        /// uncommitted rows can appear. The ORDER BY groups lines by batch, then by sequence, then
        /// by line number.
        /// </summary>
        private const string LineSql = @"SELECT ARBL.* 
                                    FROM ARBL WITH (NOLOCK) 
                                    INNER JOIN HQBC WITH (NOLOCK)
                                    ON ARBL.Co = HQBC.Co
                                    AND ARBL.Mth = HQBC.Mth
                                    AND ARBL.BatchId = HQBC.BatchId
                                    WHERE ARBL.Co = @Co
                                    AND (HQBC.Source = 'AR Invoice' OR HQBC.Source = 'AR Receipt')
                                    ORDER BY ARBL.Co, ARBL.Mth, ARBL.BatchId, ARBL.BatchSeq, ARBL.ARLine";

        /// <summary>
        /// Narrows the result to a single batch sequence; unlike LineSql it has no HQBC join, so no
        /// source filter applies.
        /// </summary>
        private const string LineSqlWhereKey = @"SELECT * 
                                    FROM ARBL WITH (NOLOCK)                                
                                    WHERE Co = @Co
                                    AND Mth = @Mth
                                    AND BatchId = @BatchId
                                    AND BatchSeq = @BatchSeq
                                    ORDER BY Co, Mth, BatchId, BatchSeq, ARLine";

        /// <summary>
        /// Same as LineSqlWhereKey but without BatchSeq, so it returns every sequence of one batch.
        /// </summary>
        private const string LinesSqlWhereKey = @"SELECT * 
                                    FROM ARBL WITH (NOLOCK)                                
                                    WHERE Co = @Co
                                    AND Mth = @Mth
                                    AND BatchId = @BatchId
                                    ORDER BY Co, Mth, BatchId, BatchSeq, ARLine";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Yields lines company by company in the order Companies lists them; each company's query
        /// opens and closes its own connection before the next company starts.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var b in GetBatchEntryLines(company))
                {
                    yield return b;
                }
            }
        }

        public IEnumerable<JObject> GetBatchEntryLines(int company, v2.batch_entries.NaturalKey key = null)
        {
            // Because this is an iterator, the connection opens on the first MoveNext and stays
            // open across the caller's whole enumeration, closing when enumeration ends or the
            // enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                

                var sql = LineSql;
                var parameters = new Dictionary<string, object>
                {
                    {"@Co", company}
                };

                if (key != null)
                {
                    sql = LineSqlWhereKey;
                    parameters.Add("@Mth", key.Mth);
                    parameters.Add("@BatchId", key.BatchId);
                    parameters.Add("@BatchSeq", key.BatchSeq);
                }

                foreach (var line in RunQuery(conn, sql, parameters))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Returns all sequences of one batch; mth is bound as given, as a string parameter.
        /// </summary>
        public IEnumerable<JObject> GetBatchEntryLines(int company, string mth, int batchId)
        {
            using (var conn = GetOpenConnection())
            {

                var sql = LinesSqlWhereKey;
                var parameters = new Dictionary<string, object>
                {
                    {"@Co", company},
                    {"@Mth", mth},
                    {"@BatchId", batchId}
                };

                foreach (var line in RunQuery(conn, sql, parameters))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Runs the same single-sequence query as the keyed overload above, but takes the key parts
        /// as separate arguments instead of a NaturalKey.
        /// </summary>
        public IEnumerable<JObject> GetBatchEntryLines(int company, string mth, int batchId, int batchSeq)
        {
            using (var conn = GetOpenConnection())
            {

                var sql = LineSqlWhereKey;
                var parameters = new Dictionary<string, object>
                {
                    {"@Co", company},
                    {"@Mth", mth},
                    {"@BatchId", batchId},
                    {"@BatchSeq", batchSeq}
                };

                foreach (var line in RunQuery(conn, sql, parameters))
                {
                    yield return line;
                }
            }
        }


        /// <summary>
        /// Shared by every overload; the caller owns conn, and this method neither opens nor
        /// disposes it.
        /// </summary>
        private static IEnumerable<JObject> RunQuery(SqlConnection conn, string sql, Dictionary<string, object> parameters)
        {
            // Rebuilt on each call; it maps column names, both current and old variants, to
            // TrimTrailingWhiteSpace, and columns not listed get no operation.
            var specialCaseTransforms = new Dictionary<string, Func<JProperty, JProperty>>
            {
                {"TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Contract", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Item", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Phase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CustJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CustPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Equipment", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CostCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldTaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldContract", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldItem", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldUM", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldLoc", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldMaterial", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldCustJob", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldCustPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldEquipment", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldCostCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"CompType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"Component", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldCompType", JPropertyExtensions.TrimTrailingWhiteSpace},
                {"oldComponent", JPropertyExtensions.TrimTrailingWhiteSpace}

            };

            // No columns are excluded or added here, so the operations above are the only
            // per-column customization of the returned rows.
            return conn.QueryForJObjectWithCustomFields(sql, parameters
                , propertiesToExclude: null
                , propertiesToAddIfNotSelected: null
                , propertyOperations: specialCaseTransforms);
        }
    }
}
