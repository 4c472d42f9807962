/*
 * Abstract base for action handlers that create or change rows in a batch entry table tied to a
 * batch header row in HQBC. The constructor fills a shared BatchEntryConfig; the HQBC and
 * entry-table queries then key on its Co, BatchId and Mth, all run on the caller's transaction.
 * Virtual hooks default to success so subclasses override only the steps they need. Helpers check
 * whether a batch is open and who holds it, mark or clear it in use, pick the next sequence
 * number, resolve an entry's keys from input, and build cache-change payloads and output for a
 * saved row.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Optional.Unsafe;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.FormToolingV2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1
{
    [Obsolete("Use Class from Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2")]
    public abstract class BatchEntryActionHandlerBase
        : ActionHandlerBase
    {
        /// <summary>
        /// Shared by every helper below; the constructor sets only the form name, table name, cache
        /// endpoint and excluded properties, so the Co, BatchId and Mth used by the HQBC queries
        /// are whatever this object holds at call time.
        /// </summary>
        protected BatchEntryConfig _BatchEntryConfig { get; set; }

        /// <summary>
        /// Default pre-save hook for forms loaded through FormToolingV2; returns success without
        /// touching the input or transaction.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, FormToolingV2.Form form, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        /// <summary>
        /// Same default hook for the older FormTooling form type; which overload runs depends on
        /// the static type of the form passed in.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, FormTooling.Form form, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        protected virtual Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }

        protected virtual Task<BaseEventReturn> BeforeFormLoad(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn
            {
                Success = true
            });
        }



        public BatchEntryActionHandlerBase(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            string batchEntryTableName,
            string cacheChangesEndpoint,
            string batchEntryFormName = "",
            List<string> excludedProperties = null)
            : base(systemConfig, logger, organizationContext)
        {
            _BatchEntryConfig = new BatchEntryConfig
            {
                FormName = batchEntryFormName,
                TableName = batchEntryTableName,
                CacheChangesEndpoint = cacheChangesEndpoint,
                ExcludedProperties = excludedProperties
            };
        }

        /// <summary>
        /// Co and BatchId come from the shared config, while Mth, BatchSeq and KeyID are parsed
        /// from the saved record's string form, so a missing key throws KeyNotFoundException and an
        /// unparsable value throws FormatException.
        /// </summary>
        protected virtual IBatchEntrySuccessOutput ConvertToOutput(IDictionary<string, object> batchEntry)
        {
            return new BatchEntrySuccessOutput
            {
                Co = _BatchEntryConfig.Co,
                Mth = (BatchMonth)DateTime.Parse(batchEntry["Mth"].ToString()),
                BatchId = _BatchEntryConfig.BatchId,
                BatchSeq = int.Parse(batchEntry["BatchSeq"].ToString()),
                KeyID = int.Parse(batchEntry["KeyID"].ToString())
            };
        }

        /// <summary>
        /// Reads the entry row by KeyID with custom-field handling and wraps it as one upsert under
        /// the configured cache endpoint; when the query returns null, the result is an empty
        /// dictionary and only a warning is logged.
        /// </summary>
        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            var resp = conn.QueryForJObjectWithCustomFields($@"
                    SELECT * 
                    FROM {_BatchEntryConfig.TableName} WITH (NOLOCK) 
                    WHERE KeyID = {keyID}", null, _BatchEntryConfig.ExcludedProperties);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if (resp == null)
            {
                Logger.Warn($"Could not find batch entry record for KeyId:{keyID}");
            }
            else
            {
                var entryObject = JObject.FromObject(resp.FirstOrDefault());

                cacheChanges.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange>
                {
                    new CacheChange
                    {
                        // The cache key is built from the KeyID alone, so KeyID 42 becomes
                        // "keyid/42".
                        Data = entryObject,
                        Key = $"keyid/{keyID}",
                        Operation = "upsert"
                    }
                });

            }

            return cacheChanges;
        }


        /// <summary>
        /// Returns failure with up to two errors, one for a batch that is not open and one for a
        /// batch held by another login; both can be reported together.
        /// </summary>
        protected BaseEventReturn CheckCurrentBatchStatus(IDbTransaction transaction)
        {
            List<ActionError> errors = new List<ActionError>();
            (string batchUser, int status, string currUser) = transaction.Connection.QuerySingleOrDefault<(string batchUser, int status, string currUser)>(@"SELECT InUseBy Item1, Status Item2, SUSER_SNAME() Item3 FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction);

            // SUSER_SNAME() is selected alongside the row, so with a found row currUser is filled;
            // both values being blank means no HQBC row matched and the default tuple came back.
            if (string.IsNullOrWhiteSpace(batchUser) && string.IsNullOrWhiteSpace(currUser))
            {
                return new BaseEventReturn(false, $"Batch: {_BatchEntryConfig.BatchId} does not exist.", nameof(_BatchEntryConfig.BatchId));
            }

            if (status != (int)BatchStatus.Open)
            {
                errors.Add(new ActionError
                {
                    Source = { nameof(_BatchEntryConfig.BatchId) },
                    Text = $"Batch: {_BatchEntryConfig.BatchId} is not opened to accept updates."
                });
            }

            // A blank InUseBy counts as free; only a non-blank holder that differs from the
            // current login fails, so a batch already held by this login passes.
            if (batchUser != currUser && !string.IsNullOrWhiteSpace(batchUser))
            {
                errors.Add(new ActionError
                {
                    Source = { nameof(_BatchEntryConfig.BatchId) },
                    Text = $"Batch: {_BatchEntryConfig.BatchId} is currently in use by another Vista User."
                });
            }

            return new BaseEventReturn
            {
                Success = !errors.Any(),
                Errors = errors
            };
        }

        /// <summary>
        /// Releases the in-use marker on the batch header; counterpart of SetBatchInUse, using the
        /// same Co, BatchId and Mth key.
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

        /// <summary>
        /// Marks the batch header as held by the current SQL login, which is the value
        /// CheckCurrentBatchStatus later compares against SUSER_SNAME().
        /// </summary>
        protected void SetBatchInUse(IDbTransaction transaction)
        {
            transaction.Connection.Execute(
                @"UPDATE HQBC SET InUseBy = SUSER_SNAME() 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );
        }

        /// <summary>
        /// Takes the highest BatchSeq in this batch plus one, with ISNULL making an empty batch
        /// start at 1; existing sequences 1, 2 and 5 give 6.
        /// </summary>
        protected int GetNextSequenceNumber(IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<int>(
                $@"SELECT ISNULL(MAX(BatchSeq), 0) + 1 FROM {_BatchEntryConfig.TableName} (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction
            );
        }

        /// <summary>
        /// Lighter check than CheckCurrentBatchStatus: returns an error message when the batch row
        /// is missing or not open, and an empty string when it is valid; it does not look at
        /// InUseBy.
        /// </summary>
        protected string IsValidBatch(IDbTransaction transaction)
        {
            var statusOpt = transaction.Connection.QueryFirstOrDefault<int?>(
                @"SELECT Status FROM HQBC (NOLOCK) 
                    WHERE Co = @Co AND BatchId = @BatchId AND Mth = @Mth",
                new { _BatchEntryConfig.Co, _BatchEntryConfig.BatchId, Mth = $"{_BatchEntryConfig.Mth}" },
                transaction: transaction
            );

            // QueryFirstOrDefault into int? yields null when no row matches, which separates a
            // missing batch from one with any status value.
            if (!statusOpt.HasValue)
            {
                return $"Company: {_BatchEntryConfig.Co} Month: {_BatchEntryConfig.Mth} BatchId: {_BatchEntryConfig.BatchId} does not exist";
            }

            if (statusOpt != (int)BatchStatus.Open)
            {
                return $"Company: {_BatchEntryConfig.Co} Month: {_BatchEntryConfig.Mth} BatchId: {_BatchEntryConfig.BatchId} is not open";
            }

            return string.Empty;
        }

        /// <summary>
        /// Loads the group numbers configured for a company from HQCO with a 300-second command
        /// timeout and returns them as a named tuple.
        /// </summary>
        protected (int phaseGroup, int taxGroup, int vendorGroup, int emGroup, int matlGroup) GetCompanyGroups(int company, IDbTransaction tran)
        {
            var companyGroups = tran.Connection.QuerySingleOrDefault<dynamic>(
                "SELECT PhaseGroup, TaxGroup, VendorGroup, EMGroup, MatlGroup FROM HQCO WITH (NOLOCK)  WHERE HQCo = @company",
                new
                {
                    company = company
                },
                tran,
                commandTimeout: 300
            );

            // No HQCO row for the company is treated as an error rather than returning default
            // group values.
            if (companyGroups == null)
            {
                throw new Exception($"Unable to find company group information for company {company}.");
            }

            return (companyGroups.PhaseGroup, companyGroups.TaxGroup, companyGroups.VendorGroup, companyGroups.EMGroup, companyGroups.MatlGroup);
        }

        protected virtual FormTooling.Form GetBatchEntryForm(IDbTransaction transaction, List<FormTooling.FormValProcParams> formValProcParamsOverride = null)
        {
            return FormTooling.FormFactory.LoadForm<FormTooling.Form>(_BatchEntryConfig.FormName, transaction, null, null, null, formValProcParamsOverride);
        }

        /// <summary>
        /// Called with only a transaction, this overload is chosen and passes a null parameter
        /// override, the same as the two-argument version with its default.
        /// </summary>
        protected virtual FormTooling.Form GetBatchEntryForm(IDbTransaction transaction)
        {
            return FormTooling.FormFactory.LoadForm<FormTooling.Form>(_BatchEntryConfig.FormName, transaction, null, null, null, null);
        }

        /// <summary>
        /// Reads key values from the "__key" object of the input; each property that is absent
        /// yields null in the filter rather than an error.
        /// </summary>
        protected BatchEntryKeyFilter GetFiltersFromInput(JObject inputJObject)
        {
            JToken keys = inputJObject.SelectToken("__key");

            return new BatchEntryKeyFilter
            {
                Co = keys["Co"]?.Value<int?>(),
                BatchId = keys["BatchId"]?.Value<int?>(),
                BatchSeq = keys["BatchSeq"]?.Value<int?>(),
                Mth = keys["Mth"]?.Value<DateTime?>() is DateTime mth ? (BatchMonth?)(BatchMonth)mth : null,
                KeyID = keys["KeyID"]?.Value<long?>()
            };
        }

        /// <summary>
        /// Finds one entry either by KeyID or by the full Co, Mth, BatchId and BatchSeq key.
        /// </summary>
        protected BatchEntryKeyDetails GetKeysFromFilter(BatchEntryKeyFilter filters, IDbTransaction transaction)
        {
            // Because a SQL comparison with NULL is never true, a null KeyID leaves only the
            // composite branch, and any null composite part leaves only the KeyID branch.
            string query = $@"Select KeyID, Co, BatchId, BatchSeq, Mth 
                                    FROM {_BatchEntryConfig.TableName} WITH(NOLOCK) 
                                    WHERE KeyID = @KeyID OR
                                    (
                                        Co = @Co
                                        AND Mth = @Mth
                                        AND BatchId = @BatchId
                                        AND BatchSeq = @BatchSeq
                                    )";

            // QuerySingleOrDefault returns the default when nothing matches and throws when the OR
            // conditions match more than one row, such as a KeyID pointing at one entry and the
            // composite key at another.
            var resp = transaction.Connection.QuerySingleOrDefault<BatchEntryKeyDetails>(query, new
            {
                filters.KeyID,
                filters.Co,
                Mth = filters.Mth?.ToString(),
                filters.BatchId,
                filters.BatchSeq,
            }, transaction);

            return resp;
        }
    }
}
