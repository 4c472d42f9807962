/*
 * Base class for action handlers that work on rows of a batch entry table, scoped by the company,
 * month and batch id held in _BatchEntryConfig. It reads the HQBC batch header to check that the
 * batch exists, is open and is not held by another SQL login, and it claims or releases the batch
 * by writing SUSER_SNAME() into InUseBy. It also numbers new entries, finds an entry's keys from
 * the "__key" input, loads the entry form, and turns a saved record into an output object and an
 * upsert cache change. Subclasses override the Before/After hooks, which succeed by default. The
 * constructor sets only the form, table, endpoint and exclusions, so Co, BatchId and Mth must be
 * assigned before any batch query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3
{
    public abstract class BatchEntryActionHandlerBase : ActionHandlerBase
    {
        protected BaseEventReturn CheckCurrentBatchStatus(IDbTransaction transaction)
        {
            var errors = new List<ActionError>();

            // Reads the holder, the status and the current login in one query; the columns are
            // aliased Item1..Item3 so Dapper fills the value tuple by position. If no row matches,
            // the tuple keeps its defaults: null strings and status 0.
            var batchStatus = transaction.Connection.QuerySingleOrDefault<(string InUseBy, int Status, string UserName)>(
                @"SELECT InUseBy Item1, Status Item2, SUSER_SNAME() Item3 FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );

            // SUSER_SNAME() comes back on every matched row, so an empty UserName together with an
            // empty InUseBy means the default tuple, that is, no header row.
            if (string.IsNullOrWhiteSpace(batchStatus.InUseBy)
                && string.IsNullOrWhiteSpace(batchStatus.UserName)
            )
            {
                return new BaseEventReturn(false, $"Batch: {_BatchEntryConfig.BatchId} does not exist.", "BatchId");
            }

            // The status check and the in-use check both run, so a batch that is closed and also
            // held elsewhere reports both errors together.
            if (batchStatus.Status != (int)BatchStatus.Open)
            {
                errors.Add(new ActionError()
                {
                    Source = { "BatchId" },
                    Text = $"Batch: {_BatchEntryConfig.BatchId} is not opened to accept updates."
                });
            }

            // A batch held by the current login passes, and an empty InUseBy counts as free. For
            // example, InUseBy "a" with login "b" adds an error, while "a" with "a" does not.
            if (batchStatus.InUseBy != batchStatus.UserName
                && !string.IsNullOrWhiteSpace(batchStatus.InUseBy)
            )
            {
                errors.Add(new ActionError()
                {
                    Source = { "BatchId" },
                    Text = $"Batch: {_BatchEntryConfig.BatchId} is currently in use by another Vista User."
                });
            }

            // Success is true only when neither check added an error.
            return new BaseEventReturn()
            {
                Success = !errors.Any(),
                Errors = errors
            };
        }

        /// <summary>
        /// The default hooks do nothing and succeed; subclasses override them to add validation or
        /// follow-up work.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        protected virtual Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, dynamic> savedRecordSet, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        protected virtual Task<BaseEventReturn> BeforeFormLoad(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        /// <summary>
        /// Clears the holder so the batch is free again. Like SetBatchInUse, it runs inside the
        /// caller's transaction, so the change commits or rolls back with the rest of the work.
        /// </summary>
        protected void ClearBatchInUse(IDbTransaction transaction)
        {
            transaction.Connection.Execute(
                @"UPDATE HQBC SET InUseBy = NULL 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );
        }

        protected void SetBatchInUse(IDbTransaction transaction)
        {
            transaction.Connection.Execute(
                @"UPDATE HQBC SET InUseBy = SUSER_SNAME() 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );
        }

        protected int GetNextSequenceNumber(IDbTransaction transaction)
        {
            // Takes the highest BatchSeq in the batch and adds one. For example, sequences 1, 2
            // and 5 give 6, and an empty batch gives ISNULL(NULL, 0) + 1 = 1.
            return transaction.Connection.ExecuteScalar<int>(
                $@"SELECT ISNULL(MAX(BatchSeq), 0) + 1 FROM {_BatchEntryConfig.TableName} (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );
        }

        /// <summary>
        /// Returns an empty string when the batch exists and is open, and a message otherwise, so
        /// callers test the result for emptiness. Unlike CheckCurrentBatchStatus, it ignores
        /// InUseBy.
        /// </summary>
        protected string IsValidBatch(IDbTransaction transaction)
        {
            var batchStatus = transaction.Connection.QueryFirstOrDefault<int?>(
                @"SELECT Status FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction: transaction
            );

            // The nullable int lets a missing header row, which reads as null, be told apart from
            // any status value.
            if (!batchStatus.HasValue)
            {
                return $"Company: {_BatchEntryConfig.Co} Month: {_BatchEntryConfig.Mth} BatchId: {_BatchEntryConfig.BatchId} does not exist";
            }
            else
            {
                if (batchStatus != (int)BatchStatus.Open)
                {
                    return $"Company: {_BatchEntryConfig.Co} Month: {_BatchEntryConfig.Mth} BatchId: {_BatchEntryConfig.BatchId} is not open";
                }
            }

            return string.Empty;
        }

        protected (int PhaseGroup, int TaxGroup, int VendorGroup, int EMGroup, int MatlGroup) GetCompanyGroups(int company, IDbTransaction tran)
        {
            // The fourth argument, 300, is Dapper's command timeout in seconds. The row comes back
            // as dynamic, so each column is cast to int below.
            var companyGroups = tran.Connection.QuerySingleOrDefault<dynamic>(
                "SELECT PhaseGroup, TaxGroup, VendorGroup, EMGroup, MatlGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @company"
                , new { company }
                , tran
                , 300
            );

            if (companyGroups == null)
            {
                // A missing company throws rather than returning default groups. A NULL group
                // column would make its cast below fail.
                throw new Exception($"Unable to find company group information for company {company}.");
            }
            var phaseGrp = (int)companyGroups.PhaseGroup;
            var taxGrp = (int)companyGroups.TaxGroup;
            var vendorGrp = (int)companyGroups.VendorGroup;
            var eqGrp = (int)companyGroups.EMGroup;
            var matlGrp = (int)companyGroups.MatlGroup;

            return (phaseGrp, taxGrp, vendorGrp, eqGrp, matlGrp);
        }

        protected virtual Form GetBatchEntryForm(IDbTransaction transaction, List<FormValProcParams> formValProcParamsOverride = null)
        {
            // Loads the form named in the config and passes the optional override list through to
            // the form factory unchanged.
            return FormFactory.LoadForm<Form>(_BatchEntryConfig.FormName, transaction, null, valProcParamsOverrides: formValProcParamsOverride);
        }

        protected BatchEntryKeyFilter GetFiltersFromInput(JObject inputJObject)
        {
            // Each key field is optional and becomes null when it is absent. If "__key" itself is
            // missing, key is null and the indexers below throw.
            var key = inputJObject.SelectToken("__key");
            return new BatchEntryKeyFilter()
            {
                Co = key["Co"]?.Value<int?>(),
                BatchId = key["BatchId"]?.Value<int?>(),
                BatchSeq = key["BatchSeq"]?.Value<int?>(),
                Mth = (BatchMonth?)key["Mth"]?.Value<DateTime?>(),
                KeyID = key["KeyID"]?.Value<long?>()
            };
        }

        protected BatchEntryKeyDetails GetKeysFromFilter(BatchEntryKeyFilter filters, IDbTransaction transaction)
        {
            // Matches either by KeyID or by the full composite key. A null parameter compares as
            // NULL and matches nothing, so either set alone is enough. If the two sets match
            // different rows, QuerySingleOrDefault throws.
            string sql = $@"Select KeyID, Co, BatchId, BatchSeq, Mth 
                                    FROM {_BatchEntryConfig.TableName} WITH(NOLOCK) 
                                    WHERE KeyID = @KeyID OR
                                    (
                                        Co = @Co
                                        AND Mth = @Mth
                                        AND BatchId = @BatchId
                                        AND BatchSeq = @BatchSeq
                                    )";
            return transaction.Connection.QuerySingleOrDefault<BatchEntryKeyDetails>(
                sql,
                new
                {
                    KeyID = filters.KeyID,
                    Co = filters.Co,
                    Mth = filters.Mth?.ToString(),
                    BatchId = filters.BatchId,
                    BatchSeq = filters.BatchSeq
                },
                transaction
            );
        }

        /// <summary>
        /// Co and BatchId come from the config, while Mth, BatchSeq and KeyID are parsed from the
        /// string forms of the saved record's values. A missing or unparsable value throws.
        /// </summary>
        protected virtual IBatchEntrySuccessOutput ConvertToOutput(IDictionary<string, object> batchEntry)
        {
            return new BatchEntrySuccessOutput()
            {
                Co = _BatchEntryConfig.Co,
                Mth = (BatchMonth)DateTime.Parse(batchEntry["Mth"].ToString()),
                BatchId = _BatchEntryConfig.BatchId,
                BatchSeq = int.Parse(batchEntry["BatchSeq"].ToString()),
                KeyID = int.Parse(batchEntry["KeyID"].ToString())
            };
        }

        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            // The int keyID is formatted straight into the SQL text, and the query runs without a
            // transaction. ExcludedProperties are dropped from the returned objects.
            var outputs = conn.QueryForJObjectWithCustomFields(
                $@"
                    SELECT * 
                    FROM {_BatchEntryConfig.TableName} WITH (NOLOCK) 
                    WHERE KeyID = {keyID}"
                , propertiesToExclude: _BatchEntryConfig.ExcludedProperties
                , propertiesToAddIfNotSelected: null
                , propertyOperations: null
                , 
                transaction: null
                );

            var result = new Dictionary<string, List<CacheChange>>();
            // When no row comes back, a warning is logged and an empty dictionary is returned, so
            // callers send no cache changes.
            if (outputs is null)
            {
                Logger.Warn($"Could not find batch entry record for KeyId:{keyID}");
                return result;
            }

            //Will only be one record
            var recordData = JObject.FromObject(outputs.FirstOrDefault());

            // One upsert goes under the configured endpoint, keyed by the record id; for example,
            // KeyID 42 gives "keyid/42".
            result.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange>(){
                new CacheChange(){
                    Data = recordData,
                    Key = $"keyid/{keyID}",
                    Operation = "upsert"
                }
            });

            return result;
        }

        /// <summary>
        /// Holds the table, form, endpoint and exclusions from the constructor, plus the Co,
        /// BatchId and Mth that every batch query filters on. Mth is sent to SQL as its
        /// interpolated string form.
        /// </summary>
        protected BatchEntryConfig _BatchEntryConfig { get; set; }

        protected BatchEntryActionHandlerBase(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            string batchEntryTableName,
            string cacheChangesEndpoint,
            string batchEntryFormName = "",
            List<string> excludedProperties = null
        ) : base(systemConfig, logger, organizationContext)
        {
            // Co, BatchId and Mth keep their default values here and must be set later.
            _BatchEntryConfig = new BatchEntryConfig()
            {
                FormName = batchEntryFormName,
                TableName = batchEntryTableName,
                CacheChangesEndpoint = cacheChangesEndpoint,
                ExcludedProperties = excludedProperties
            };
        }
    }
}
