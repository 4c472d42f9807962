/*
 * Adds a release-retention entry to an AP batch through a form, then reports the new entry and
 * writes it to the cache. BeforeBatchEntryAction fills form properties from the batch key and from
 * defaults, then hands over to the base add. The output key comes from _BatchEntryConfig rather
 * than from the saved record. GetCacheChanges re-reads the row by that same four-part key and
 * upserts it into the rel_ret_bat_entries cache endpoint.
 */
using System;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ap.v2.rel_ret_bat_entries.add
{
    public class AddRelRetainageBatchEntriesHandler : BatchEntryAddHandlerBase
    {
        public AddRelRetainageBatchEntriesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "APReleaseRetention", "ap/2/data/rel_ret_bat_entries", "APReleaseRetention")
        {
        }


        

        protected override System.Threading.Tasks.Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // ApplyNewTaxRate and Amount are made active before any value is set, so the defaults
            // applied below can reach Amount.
            form.ActivateFormProperties("ApplyNewTaxRate", "Amount");
            // Form properties 0 and 1 take the Mth and BatchId values already on the form, and
            // BatchTransType is fixed to "A".
            form.SetFormPropertyAndActivate(0, form.GetProperty("Mth").Value, transaction);
            form.SetFormPropertyAndActivate(1, form.GetProperty("BatchId").Value, transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            // TypeOf defaults to 2, and ReleaseDate defaults to today's date in sortable "s" form
            // with a 00:00:00 time. Each default applies only where the input left that value
            // unset.
            form.ApplyDefaultValueIfNotSet("TypeOf", 2, transaction);
            form.ApplyDefaultValueIfNotSet("ReleaseDate", DateTime.Now.Date.ToString("s"), transaction);
            // APLine is validated before APSeq and Amount are read from properties 141 and 142
            // below.
            form.ValidateProperty("APLine");

            form.SetFormPropertyAndActivate("APSeq", form.GetProperty(141).Value, transaction);
            // Amount falls back to property 142's value only when the input gave none, while APSeq
            // is always overwritten from property 141.
            form.ApplyDefaultValueIfNotSet("Amount", form.GetProperty(142).Value, transaction);
            return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
        }

        /// <summary>
        /// Always returns an empty dictionary, so nothing from the saved row is carried forward
        /// here.
        /// </summary>
        protected override IDictionary<string, object> GetSavedRecord((bool success, IEnumerable<IDictionary<string, object>> updated, IEnumerable<ValidationResult> validationResults) batchEntrySaveResult)
        {
            return new Dictionary<string, object>();
        }

        protected override IBatchEntrySuccessOutput ConvertToOutput(IDictionary<string, object> batchEntry)
        {
            // batchEntry is not read; every key field comes from _BatchEntryConfig.
            return new AddRelRetBatchEntrySuccessOutput
            {
               Co = _BatchEntryConfig.Co, Mth = _BatchEntryConfig.Mth, 
               BatchId = _BatchEntryConfig.BatchId, BatchSeq =  _BatchEntryConfig.BatchSeq
            };
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(IBatchEntrySuccessOutput response, IDbConnection conn)
        {
            // Re-reads the entry by Co, Mth, BatchId and BatchSeq, with Mth bound in its string
            // form. Configured excluded properties are dropped, and trailing white space is
            // trimmed from BatchTransType before the row goes to the cache.
            var parentRecords =
                conn.QueryForJObjectWithCustomFields($@"
                    SELECT * 
                    FROM {_BatchEntryConfig.TableName} WITH (NOLOCK) 
                    WHERE Co = @Co and Mth = @Mth and BatchId = @BatchId and @BatchSeq = BatchSeq",
                    new Dictionary<string, object>{{ "@Co", _BatchEntryConfig.Co }, { "@Mth", _BatchEntryConfig.Mth.ToString() }, { "@BatchId", _BatchEntryConfig.BatchId }, { "@BatchSeq", _BatchEntryConfig.BatchSeq } }, 
                    _BatchEntryConfig.ExcludedProperties, 
                    null, 
                    new Dictionary<string, Func<JProperty, JProperty>>{{ "BatchTransType", ExtensionMethods.JPropertyExtensions.TrimTrailingWhiteSpace }}, 
                    null);

            var upserts = new Dictionary<string, List<CacheChange>>();
            // If no row is found, a warning is logged and an empty dictionary is returned, so no
            // cache change is sent and no error is raised.
            if (parentRecords == null || !parentRecords.Any())
            {
                Logger.Warn($"Could not find batch entry record for Key: [Co: {_BatchEntryConfig.Co} Mth:{_BatchEntryConfig.Mth}" +
                            $" BatchId: {_BatchEntryConfig.BatchId} BatchSeq {_BatchEntryConfig.BatchSeq}");
            }
            else
            {
                // Only the first matching row is cached.
                var parent = JObject.FromObject(parentRecords.FirstOrDefault());
               upserts.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange>
                {
                        new CacheChange
                        {
                            // For example, Co 1, BatchId 5 and BatchSeq 3 give the key
                            // "natural/1/{Mth}/5/3", with Mth in its ToString form. This is the
                            // same key shape the post handler deletes.
                            Data = parent,
                            Key = $"natural/{_BatchEntryConfig.Co}/{_BatchEntryConfig.Mth}/{_BatchEntryConfig.BatchId}/{_BatchEntryConfig.BatchSeq}",
                            Operation = "upsert"
                        }
                });
            }

            return upserts;
        }
    }
}
