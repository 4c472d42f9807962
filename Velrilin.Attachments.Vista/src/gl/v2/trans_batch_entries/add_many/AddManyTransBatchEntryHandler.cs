/*
 * Adds several GL journal transactions under one batch in a single request by reusing the
 * single-entry handler. Each item of the batch object's Transactions array inherits the batch's
 * Co, Mth and BatchId. It is then added through AddFormRecord within the shared database
 * transaction, stopping at the first failure. After the save, the returned records become a
 * summary of BatchSeq and KeyID per transaction. The inherited GetCacheChanges then runs for every
 * KeyID, and the results are merged into one cache-change set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.add_many
{
    public class AddManyTransBatchEntryHandler : @add.Handler
    {
        public AddManyTransBatchEntryHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        { }

        protected override async Task<BaseEventReturn> AddFormRecords(Form form, JObject batchEntryObject, IDbTransaction dbTrans)
        {
            // A missing or non-array Transactions value is skipped silently, as is any array
            // element that is not an object. An empty request therefore still reports success.
            if (batchEntryObject["Transactions"] != null)
            {
                if (batchEntryObject["Transactions"] is JArray transactions)
                {
                    foreach (var transaction in transactions)
                    {
                        if (transaction is JObject tran)
                        {
                            // These fields are not required on the trans form; fill
                            // them in with their corresponding field from the batch form.
                            tran["Co"] = batchEntryObject["Co"];
                            tran["Mth"] = batchEntryObject["Mth"];
                            tran["BatchId"] = batchEntryObject["BatchId"];
                            // The first failing record ends the loop and its result is returned as
                            // is. Records before it were already passed to AddFormRecord on the
                            // same dbTrans.
                            var result = await AddFormRecord(form, tran, dbTrans);
                            if (!result.Success)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return new BaseEventReturn
            {
                Success = true
            };
        }
        /// <summary>
        /// Co, Mth and BatchId are taken from the batch config, not from the saved records.
        /// </summary>
        protected override QueuedActionHandlerOutcome GetSuccessOutput(SqlConnection conn, (bool saveSuccessful, IEnumerable<IDictionary<string, object>> records, IEnumerable<FormTooling.ValidationResult> status) batchEntrySaveResult)
        {
            var successOutput = new TransBatchEntrySuccessOutput
            {
                Co = _BatchEntryConfig.Co,
                Mth = _BatchEntryConfig.Mth.ToString(),
                BatchId = _BatchEntryConfig.BatchId,
            };
            // Select is lazy, so this projection runs again each time Transactions is enumerated.
            // int.Parse throws if a record's BatchSeq or KeyID is not an integer string.
            successOutput.Transactions = batchEntrySaveResult.records.Select(o => new TransBatchEntrySuccessOutput.TransSuccessOutput
            {
                BatchSeq = int.Parse(o["BatchSeq"].ToString()),
                KeyID = int.Parse(o["KeyID"].ToString())
            });

            var cacheChanges = new Dictionary<string, List<Vista.ActionProcessor.CacheChange>>();

            // Results are merged by endpoint key. If KeyIDs 10 and 11 both yield changes for the
            // same endpoint, that key ends up with one list holding the upserts for keyid/10 and
            // keyid/11, in record order. The first list returned for a key is reused and extended.
            successOutput.Transactions.ToList().ForEach(o =>
            {
                var changes = GetCacheChanges(o.KeyID, conn);
                foreach (var change in changes)
                {
                    if (cacheChanges.ContainsKey(change.Key))
                    {
                        cacheChanges[change.Key].AddRange(change.Value);
                    }
                    else
                    {
                        cacheChanges.Add(change.Key, change.Value);
                    }
                }
            });

            return QueuedActionHandlerOutcome.Successful(successOutput, cacheChanges);
        }
    }

    /// <summary>
    /// Success payload for the add-many action: the batch identity plus one BatchSeq/KeyID pair per
    /// saved transaction.
    /// </summary>
    public class TransBatchEntrySuccessOutput
    {
        public int Co { get; set; }
        public string Mth { get; set; }
        public int BatchId { get; set; }
        public IEnumerable<TransSuccessOutput> Transactions { get; set; }

        public class TransSuccessOutput
        {
            public int BatchSeq { get; set; }
            public int KeyID { get; set; }
        }
    }
}
