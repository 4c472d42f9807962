/*
 * Streams invoice batch entries for every company in the squashed config. Each company gets its
 * own open connection, which reads header rows from MSIB and detail rows from MSID for that
 * company. Each header then gets its matching details nested under "__InvoiceDetails". Because
 * both methods use yield, no query runs until the caller enumerates. Each company's connection is
 * disposed when its entries finish enumerating or the enumerator is disposed.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries
{
    public class InvoiceBatchEntriesDataReader : DataReaderBase
    {
        public InvoiceBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                // Flattens the per-company sequences into one stream, company by company in config
                // order.
                foreach(var i in GetInvoiceBatchEntries(company))
                {
                    yield return i;
                }
            }
        }

        private IEnumerable<JObject> GetInvoiceBatchEntries(int company)
        {
            using (var conn = GetOpenConnection())
            {
                // One parameter dictionary serves both queries, so header and detail rows are
                // always filtered to the same company.
                var parameters = new Dictionary<string, object> { { "@Co", company } };

                var parentData = GetData(conn, "MSIB", parameters);
                var childData = GetData(conn, "MSID", parameters);
                foreach (var entry in JoinParentAndChildren(parentData, childData))
                {
                    yield return entry;
                }
            }
        }

        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parentData, IEnumerable<JObject> childData)
        {
            // A detail belongs to a header only when all four key columns are deep-equal. Those
            // columns are listed for removal from the nested children because they repeat the
            // parent's values.
            return JoinParentAndChildren(parentData, new ChildForJoin
            {
                ParentPropertyNameToCreate = "__InvoiceDetails",
                Child = childData,
                Match = (p, c) => JToken.DeepEquals(p["Co"], c["Co"]) && JToken.DeepEquals(p["Mth"], c["Mth"]) && JToken.DeepEquals(p["BatchId"], c["BatchId"]) && JToken.DeepEquals(p["BatchSeq"], c["BatchSeq"]),
                ChildPropertiesToRemove = new List<string> { "Co", "Mth", "BatchId", "BatchSeq" }
            });
        }

        private IEnumerable<JObject> GetData(SqlConnection conn, string table, Dictionary<string, object> parameters)
        {
            // Only the literal table names "MSIB" and "MSID" are interpolated here; the company
            // value stays a bound parameter. NOLOCK lets reads proceed without waiting on locks.
            // Both tables are sorted by the same key columns the join matches on.
            var sql = $@"
                SELECT * 
                FROM {table} WITH (NOLOCK) 
                WHERE Co = @Co
                ORDER BY Co, Mth, BatchId, BatchSeq";

            return conn.QueryForJObjectWithCustomFields(sql, parameters);
        }
    }
}
