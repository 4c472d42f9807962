/*
 * Provides the shared plumbing for handlers that act on rows of a batch entry table. The
 * constructor fills _BatchEntryConfig with the table, form, cache endpoint and excluded
 * properties, while Co, BatchId and Mth are assigned elsewhere and must be set before any HQBC or
 * sequence helper runs, since every one of them filters on those values. Subclasses override the
 * virtual hooks, which succeed by default, and ConvertToOutput or GetCacheChanges to shape
 * results. Key helpers turn the input's "__key" object into a filter and then resolve it to a
 * stored row on the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using GnetLogger.Models;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2
{
    public abstract class BatchEntryActionHandlerBase : ActionHandlerBase
    {
        /// <summary>
        /// Shared by every helper below; the constructor sets only the name, table, endpoint and
        /// exclusion fields, not the Co, BatchId or Mth values the batch queries read.
        /// </summary>
        protected BatchEntryConfig _BatchEntryConfig { get; set; }

        public BatchEntryActionHandlerBase(ViewpointSystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext,
            string batchEntryTableName, 
            string cacheChangesEndpoint, 
            string batchEntryFormName = "",
            List<string> excludedProperties = null) : base(systemConfig, logger, organizationContext)
        {
            this._BatchEntryConfig = new BatchEntryConfig()
            {
                FormName = batchEntryFormName,
                TableName = batchEntryTableName,
                CacheChangesEndpoint = cacheChangesEndpoint,
                ExcludedProperties = excludedProperties,
            };
        }

        /// <summary>
        /// Returns success so a subclass overrides only the hooks it needs; the form is passed in
        /// so checks can run against the loaded form.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        /// <summary>
        /// savedRecordSet is the row as written, which lets a subclass act on generated values such
        /// as KeyID or BatchSeq.
        /// </summary>
        protected virtual Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        protected virtual Task<BaseEventReturn> BeforeFormLoad(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        /// <summary>
        /// Co and BatchId come from config, while Mth, BatchSeq and KeyID are read from the saved
        /// row via ToString and parsed, so a missing key throws KeyNotFoundException and a
        /// non-numeric value throws FormatException; for example, a BatchSeq of 7 becomes "7" and
        /// then 7.
        /// </summary>
        protected virtual IBatchEntrySuccessOutput ConvertToOutput(IDictionary<string, object> batchEntry)
        {
            return new BatchEntrySuccessOutput()
            {
                Co = this._BatchEntryConfig.Co,
                Mth = (BatchMonth)DateTime.Parse(batchEntry["Mth"].ToString()),
                BatchId = this._BatchEntryConfig.BatchId,
                BatchSeq = int.Parse(batchEntry["BatchSeq"].ToString()),
                KeyID = int.Parse(batchEntry["KeyID"].ToString())
            };
        }

        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(Int32 keyID, IDbConnection conn)
        {
            // keyID is an int, so interpolating it yields only a number; the excluded properties
            // are left out of the returned objects.
            var batchItem = conn.QueryForJObjectWithCustomFields($@"
                    SELECT * 
                    FROM {this._BatchEntryConfig.TableName} WITH (NOLOCK) 
                    WHERE KeyID = {keyID}", propertiesToExclude: this._BatchEntryConfig.ExcludedProperties);


            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // When no row is found, a warning is logged and an empty dictionary is returned
            // instead of throwing.
            if (batchItem == null || !batchItem.Any())
            {
                this.Logger.Warn($"Could not find batch entry record for KeyId:{keyID}");
            }else
            {
                // Only the first row is used; the cache key embeds the id, so KeyID 42 gives
                // "keyid/42", and the single change is stored under the configured endpoint.
                var model = JObject.FromObject(batchItem.FirstOrDefault());
                cacheChanges.Add(this._BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange>()
                {
                    new CacheChange()
                    {
                        Data = model,
                        Key = $"keyid/{keyID}",
                        Operation = "upsert"
                    }
                });
            }

            return cacheChanges;
        }

        protected BaseEventReturn CheckCurrentBatchStatus(IDbTransaction transaction)
        {
            var errors = new List<ActionError>();

            // SUSER_SNAME() returns the current SQL login in the same round trip, so InUseBy can
            // be compared with the caller's identity.
            var validationFields = transaction.Connection.QuerySingleOrDefault<(string, int, string)>(@"SELECT InUseBy Item1, Status Item2, SUSER_SNAME() Item3 FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                    new { Co = this._BatchEntryConfig.Co, BatchId = this._BatchEntryConfig.BatchId, Mth = this._BatchEntryConfig.Mth.ToString() },
                    transaction: transaction);

            // With no HQBC row, QuerySingleOrDefault yields the default tuple (null, 0, null); a
            // real row always has a login in Item3, so both strings being empty means the batch is
            // missing.
            if (String.IsNullOrWhiteSpace(validationFields.Item1) && string.IsNullOrWhiteSpace(validationFields.Item3))
            {
                return new BaseEventReturn(false, $"Batch: {this._BatchEntryConfig.BatchId} does not exist.", nameof(this._BatchEntryConfig.BatchId));
            }

            // Any non-zero status is treated as closed. Errors are collected rather than returned
            // at once, so a closed batch that is also locked reports both problems.
            if (validationFields.Item2 != 0)
            {
                errors.Add(new ActionError()
                {
                    Source = { nameof(this._BatchEntryConfig.BatchId) },
                    Text = $"Batch: {this._BatchEntryConfig.BatchId} is not opened to accept updates."
                });
            }

            // An empty InUseBy means the batch is free, and a lock held by the caller's own login
            // passes, so only a lock by a different login is rejected.
            if (validationFields.Item1 != validationFields.Item3 && !string.IsNullOrWhiteSpace(validationFields.Item1))
            {
                errors.Add(new ActionError()
                {
                    Source = { nameof(this._BatchEntryConfig.BatchId) },
                    Text = $"Batch: {this._BatchEntryConfig.BatchId} is currently in use by another Vista User."
                });
            }

            return new BaseEventReturn()
            {
                Success = !errors.Any(),
                Errors = errors
            };
        }

        /// <summary>
        /// Releases the lock written by SetBatchInUse, for the same Co, BatchId and Mth row.
        /// </summary>
        protected void ClearBatchInUse(IDbTransaction transaction)
        {
            transaction.Connection.Execute(@"UPDATE HQBC SET InUseBy = NULL 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                    new { Co = this._BatchEntryConfig.Co, BatchId = this._BatchEntryConfig.BatchId, Mth = this._BatchEntryConfig.Mth.ToString() },
                    transaction: transaction);
        }

        /// <summary>
        /// Writes the current login, which is the value CheckCurrentBatchStatus compares InUseBy
        /// against.
        /// </summary>
        protected void SetBatchInUse(IDbTransaction transaction)
        {
            transaction.Connection.Execute(@"UPDATE HQBC SET InUseBy = SUSER_SNAME() 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                    new { Co = this._BatchEntryConfig.Co, BatchId = this._BatchEntryConfig.BatchId, Mth = this._BatchEntryConfig.Mth.ToString() },
                    transaction: transaction);
        }

        protected int GetNextSequenceNumber(IDbTransaction transaction)
        {
            // Takes the highest existing BatchSeq plus one, so seqs 1, 2 and 5 give 6, and an
            // empty batch gives ISNULL(NULL, 0) + 1 = 1.
            var nextSeq = transaction.Connection.ExecuteScalar<int>($@"
                    SELECT ISNULL(MAX(BatchSeq), 0) + 1 FROM {this._BatchEntryConfig.TableName} (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                    new { Co = this._BatchEntryConfig.Co, BatchId = this._BatchEntryConfig.BatchId, Mth = this._BatchEntryConfig.Mth.ToString() },
                    transaction: transaction);

            return nextSeq;
        }

        protected string IsValidBatch(IDbTransaction transaction)
        {
            // A nullable int distinguishes a missing batch (null) from a batch with status 0.
            var status = transaction.Connection.QueryFirstOrDefault<int?>(@"SELECT Status FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                    new { Co = this._BatchEntryConfig.Co, BatchId = this._BatchEntryConfig.BatchId, Mth = this._BatchEntryConfig.Mth.ToString() },
                    transaction: transaction);

            if (!status.HasValue)
            {
                return $"Company: {this._BatchEntryConfig.Co} Month: {this._BatchEntryConfig.Mth} BatchId: {this._BatchEntryConfig.BatchId} does not exist";
            }

            if (status != (int)BatchStatus.Open)
            {
                return $"Company: {this._BatchEntryConfig.Co} Month: {this._BatchEntryConfig.Mth} BatchId: {this._BatchEntryConfig.BatchId} is not open";
            }

            // An empty string means the batch exists and is open; callers test for emptiness
            // rather than for null.
            return string.Empty;
        }

        protected (int phaseGroup, int taxGroup, int vendorGroup, int emGroup, int matlGroup) GetCompanyGroups(int company, IDbTransaction tran)
        {
            // The row is dynamic, so each column below is converted to int at run time; a NULL
            // group column fails that conversion.
            var row = tran.Connection.QuerySingleOrDefault(
                "SELECT PhaseGroup, TaxGroup, VendorGroup, EMGroup, MatlGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @company",
                param: new { company = company }, transaction: tran, commandTimeout: 300);

            if (row == null)
            {
                throw new Exception($"Unable to find company group information for company {company}.");
            }

            int phaseGroup = row.PhaseGroup;
            int taxGroup = row.TaxGroup;
            int vendorGroup = row.VendorGroup;
            int emGroup = row.EMGroup;
            int matlGroup = row.MatlGroup;
            return (phaseGroup, taxGroup, vendorGroup, emGroup, matlGroup);
        }

        protected virtual Form GetBatchEntryForm(IDbTransaction transaction, List<FormValProcParams> formValProcParamsOverride = null)
        {
            return FormFactory.LoadForm<Form>(
                this._BatchEntryConfig.FormName,
                transaction,
                valProcParamsOverrides: formValProcParamsOverride);
        }
        /// <summary>
        /// A call passing only a transaction binds to this overload rather than the
        /// optional-parameter one, and loads the form with no val proc overrides.
        /// </summary>
        protected virtual Form GetBatchEntryForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>(
                this._BatchEntryConfig.FormName,
                transaction);
        }

        protected BatchEntryKeyFilter GetFiltersFromInput(JObject inputJObject)
        {
            // If "__key" is absent, keyJObj is null and the indexers below throw; an absent field
            // inside it simply leaves that filter value null.
            var keyJObj = inputJObject.SelectToken("__key");

            return new BatchEntryKeyFilter()
            {
                Co = keyJObj["Co"]?.Value<int?>(),
                BatchId = keyJObj["BatchId"]?.Value<int?>(),
                BatchSeq = keyJObj["BatchSeq"]?.Value<int?>(),
                Mth = (BatchMonth?)keyJObj["Mth"]?.Value<DateTime?>(),
                KeyID = keyJObj["KeyID"]?.Value<long?>()
            };
        }

        protected BatchEntryKeyDetails GetKeysFromFilter(BatchEntryKeyFilter filters, IDbTransaction transaction)
        {
            // Matches either the KeyID or the full Co, Mth, BatchId, BatchSeq key; a null KeyID
            // compares as unknown in SQL, so only the composite branch can match.
            var query = $@"Select KeyID, Co, BatchId, BatchSeq, Mth 
                                    FROM {this._BatchEntryConfig.TableName} WITH(NOLOCK) 
                                    WHERE KeyID = @KeyID OR
                                    (
                                        Co = @Co
                                        AND Mth = @Mth
                                        AND BatchId = @BatchId
                                        AND BatchSeq = @BatchSeq
                                    )";

            // Returns null when nothing matches and throws if the two branches match different
            // rows.
            return transaction.Connection.QuerySingleOrDefault<BatchEntryKeyDetails>(
                query,
                new
                {
                    KeyID = filters.KeyID,
                    Co = filters.Co,
                    Mth = filters.Mth?.ToString(),
                    BatchId = filters.BatchId,
                    BatchSeq = filters.BatchSeq,
                },
                transaction);
        }
    }
}
