/*
 * Reads fuel batch rows from the EMBF table and returns them as JSON objects, either every row for
 * a set of companies or a single row picked by key. GetViewpointObjects overrides the
 * DataReaderBase hook and streams every matching row for the configured companies.
 * GetViewpointObject builds its WHERE clause from whichever key parts are present. Both open their
 * own connection through GetOpenConnection and read WITH (NOLOCK), so they may see rows that are
 * not yet committed.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.em.v2._Models;

namespace Velrilin.Attachments.Vista.em.v2.fuel_batch_entries
{
    public class EmFuelBatchEntriesDataReader : DataReaderBase
    {
        public const string Pointer = Constants.fuel_batch_entries.ObjectCacheEndpoint;

        public EmFuelBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Rows come back sorted by Co, Mth, BatchId and BatchSeq, so batches of one company and
        /// month are grouped together and in sequence order.
        /// </summary>
        private const string SqlString = @"
            SELECT * 
            FROM [EMBF] WITH (NOLOCK) 
            WHERE Source = 'EMFuel    ' AND Co IN (@CoList)
            ORDER BY Co, Mth, BatchId, BatchSeq";

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because this method is an iterator, the connection stays open until the caller
            // finishes or disposes the enumeration.
            using (var conn = GetOpenConnection())
            {
                foreach (var record in conn
                                            .QueryForJObjectWithCustomFields(SqlString, new Dictionary<string, object>
                                            {
                                                {"@CoList", companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue {Value = c}).ToList()}
                                            }))
                {
                    yield return JObject.FromObject(record);
                }
            }
        }

        public JObject GetViewpointObject(FuelBatchEntriesKey batchKey)
        {

            var whereSql = "WHERE Source = @Source";
            var sqlParams = new Dictionary<string, object> { { "@Source", "EMFuel" } };

            // A nonzero KeyID takes precedence and the other key parts are ignored; with KeyID 0
            // the row must match Co, Mth, BatchId and BatchSeq together.
            if (batchKey.KeyID != 0)
            {
                whereSql += " AND KeyID = @KeyID";
                sqlParams.Add("@KeyID", batchKey.KeyID);
            }
            else
            {
                whereSql += " AND Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND BatchSeq = @BatchSeq";
                sqlParams.Add("@Co", batchKey.Co);
                sqlParams.Add("@Mth", batchKey.Mth);
                sqlParams.Add("@BatchId", batchKey.BatchId);
                sqlParams.Add("@BatchSeq", batchKey.BatchSeq);
            }

            var sql = $@"
                SELECT * 
                FROM EMBF WITH (NOLOCK) 
                {whereSql}";

            using (var conn = GetOpenConnection())
            {
                // Returns null when no row matches.
                return conn.QueryForJObjectWithCustomFields(sql, sqlParams).FirstOrDefault();
            }
        }
    }
}
