/*
 * Reads progress batch entries from the JCPP table and turns one entry into a cache change.
 * DataReader walks each configured company and streams its rows in Co, BatchId, BatchSeq order.
 * Passing a ProgressBatchEntryKey narrows the query to one month, batch and sequence.
 * ProgressBatchEntriesActionHandlerBase uses that narrowed read in GetCacheChanges to build one
 * upsert for the jc/2/data/progress_bat_entries path keyed by KeyID. ProgressBatchEntryKey carries
 * the identifying fields.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BatchStatus = Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchStatus;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.jc.v2.progress_bat_entries
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
           : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Lazily flattens the per-company reads, so each company's query runs only when
        /// enumeration reaches it.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var workOrder in GetProgressBatchEntriesForCompany(company))
                {
                    yield return workOrder;
                }
            }
        }

        /// <summary>
        /// Co always comes from the company argument, not from the key. When a key is given,
        /// BatchId and BatchSeq must be set, because their .Value throws InvalidOperationException
        /// on null.
        /// </summary>
        public IEnumerable<JObject> GetProgressBatchEntriesForCompany(int company, ProgressBatchEntryKey progressBatchEntryKey = null)
        {
            // NOLOCK lets the read see rows from transactions that have not committed yet.
            string cmd = @"SELECT * 
                            FROM JCPP WITH (NOLOCK) 
                            WHERE Co = @Co";

            var parameters = new Dictionary<string, object>
            {
                { "@Co", company }
            };

            if (progressBatchEntryKey != null)
            {
                cmd += " AND Mth = @Mth AND BatchId = @BatchId AND BatchSeq = @BatchSeq";
                parameters.Add("@Mth", progressBatchEntryKey.Mth);
                parameters.Add("@BatchId", progressBatchEntryKey.BatchId.Value);
                parameters.Add("@BatchSeq", progressBatchEntryKey.BatchSeq.Value);
            }

            // ORDER BY is appended after any key filter so the WHERE conditions stay together
            // before it.
            cmd += " ORDER BY Co, BatchId, BatchSeq";

            // The connection lives inside the iterator and is disposed when enumeration finishes
            // or the caller stops early.
            using (SqlConnection conn = this.GetOpenConnection())
            {
                var jsonResults = conn.QueryForJObjectWithCustomFields(cmd, parameters);
                foreach (var jObject in jsonResults)
                {
                    yield return jObject;
                }
            }
        }
    }

    public abstract class ProgressBatchEntriesActionHandlerBase : Vista.ActionProcessor.ActionHandlerBase
    {
        protected BatchOperations BatchOperations;

        protected ProgressBatchEntriesActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);
        /// <summary>
        /// Needs Co set on the key, since Co.Value throws on null; the entry is reread on a new
        /// connection, outside any transaction the caller holds.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(ProgressBatchEntryKey progressBatchKey)
        {
            var reader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
            // FirstOrDefault stops after the first row, which ends the iterator and closes its
            // connection.
            var progressBatchEntry = reader.GetProgressBatchEntriesForCompany(progressBatchKey.Co.Value, progressBatchKey).FirstOrDefault();

            var changes = new Dictionary<string, List<CacheChange>>();

            // A missing row is only logged; the caller gets an empty dictionary, not a failure.
            if (progressBatchEntry == null)
            {
                Logger.Warn($"Could not find ProgressBatch record for ProgressBatchKey: {JsonConvert.SerializeObject(progressBatchKey)}");
                return changes;
            }

            // The cache key is built from the caller's KeyID, not from the row read back, so the
            // caller must have set it; for KeyID 42 the key is keyid/42.
            changes.Add("jc/2/data/progress_bat_entries",
                new List<CacheChange>
                {
                    new CacheChange
                    {
                        Data = progressBatchEntry,
                        Key = $"keyid/{progressBatchKey.KeyID}",
                        Operation = "upsert"
                    }
                });
            return changes;
        }
        
    }

    /// <summary>
    /// Every field is nullable so partial keys can be deserialized; which fields must be filled
    /// depends on the method that receives the key.
    /// </summary>
    public class ProgressBatchEntryKey
    {
        public long? KeyID { get; set; }

        public int? Co { get; set; }

        public DateTime? Mth { get; set; }

        public int? BatchId { get; set; }

        public int? BatchSeq { get; set; }
    }
}
