/*
 * Changes an existing original estimate in Vista through the JCJPEST form, within the caller's
 * transaction. The target row comes from the request's __key object: its KeyID if present,
 * otherwise a JCCH lookup on JCCo, Job, Phase, PhaseGroup and CostType, after Job and Phase are
 * formatted through the form's own properties. The form is loaded for that KeyID, then the
 * remaining request fields and the custom fields are applied, and the form is saved. On success
 * the record is re-read by KeyID. Its Job, Phase and UM are copied into the result, and the
 * re-read record is returned as an upsert cache change.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.change
{
    public class ChangeOriginalEstimateHandler : FormBasedActionHandler<OriginalEstimateChangeActionSuccess>
    {
        public ChangeOriginalEstimateHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Returns NotFound when no JCCH row matches the key or the form cannot load it, Failed
        /// with the form's errors when saving fails, and otherwise Success with the result and one
        /// cache upsert.
        /// </summary>
        protected override async Task<FormResult<OriginalEstimateChangeActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject originalEstimate)
        {
            // The request must carry a __key object; it only identifies the record and is not
            // itself applied as a change.
            var key = originalEstimate.SelectToken("__key");
            long? originalEstimateKey;

            //Try to parse out keyid if its there, otherwise find it
            if (key["KeyID"] != null)
            {
                originalEstimateKey = key["KeyID"].ToObject<long>();
            }
            else
            {
                //Find the keyid of the original estimate we are trying to change 
                var job = key["Job"].ToString();
                // When KeyID is absent, Job, Phase, JCCo, PhaseGroup and CostType must all be
                // present in __key to identify the row.
                var phase = key["Phase"].ToString();
                var jco = key["JCCo"].ToObject<int>();
                var phaseGroup = key["PhaseGroup"].ToObject<int>();
                var costType = key["CostType"].ToObject<int>();

                // Single needs exactly one Phase property on the form's own view; same-named
                // columns from other views are excluded, and any other count throws.
                var phaseFormProperty = form.Properties.Single(x => x.ColumnName == "Phase" && x.ViewName == form.ViewName);
                var jobFormProperty = form.Properties.Single(x => x.ColumnName == "Job" && x.ViewName == form.ViewName);

                // Formatting runs before the lookup, so the key is compared against JCCH in the
                // shape the form gives these columns, not as the caller typed it.
                phase = phaseFormProperty.FormatProperty(phase, transaction).ToString();
                job = jobFormProperty.FormatProperty(job, transaction).ToString();


                // ExecuteScalar yields null when no row matches; if several rows match, the KeyID
                // of the first row returned is used.
                originalEstimateKey = GetKeyIDForOriginalEstimate(transaction, jco, job, phaseGroup, phase, costType);

                //If we cannot find the orignal estimate, return a not found
                if (originalEstimateKey == null)
                {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }
            }


            // Both paths arrive here with a KeyID; a KeyID supplied directly is checked only by
            // this load.
            var (loadSucceeded, loadError) = form.Load(originalEstimateKey.Value, transaction);
            if (!loadSucceeded)
            {
                return NotFound().WithError("__key", loadError);
            }

            //We pull the custom fields off to handle them seperately, to ensure they get handled in the event
            //that there are no changes in standard fields
            var customFieldsObject = originalEstimate.SelectToken("__custom_fields");
            // Removing __key after the load keeps its identifying values from being applied as
            // field changes to the loaded record.
            originalEstimate.Remove("__key");

            form.SetFormPropertiesAndActivateFromJToken(originalEstimate, transaction);
            form.SetFormPropertiesAndActivateFromJToken(customFieldsObject, transaction);

            var (savedSuccessfully, savedRecords, errors) = form.Save(transaction);
            if (!savedSuccessfully)
            {
                return Failed(errors.ConvertToActionErrorResponse());
            }
            else
            {
                // Only the first saved record feeds the result and the cache change.
                var entry = savedRecords.First();
                var saved = JObject.FromObject(entry).ToObject<OriginalEstimateChangeActionSuccess>();

                var cacheChange = GetCacheChanges(saved.KeyID);

                // Job, Phase and UM in the response come from the record re-read after saving, not
                // from the saved entry.
                saved.Job = cacheChange["Job"].ToString();
                saved.Phase = cacheChange["Phase"].ToString();
                saved.UM = cacheChange["UM"].ToString();


                // One upsert under the original estimates cache path, keyed by KeyID; for example,
                // KeyID 1234 gives keyid/1234.
                var changes = new Dictionary<string, List<CacheChange>>()
                                {
                                    {
                                        "jc/2/data/original_estimates", new List<CacheChange>()
                                                                {
                                                                    new CacheChange()
                                                                    {
                                                                        Data = cacheChange,
                                                                        Key = $"keyid/{saved.KeyID}",
                                                                        Operation = "upsert"
                                                                    }
                                                                }
                                    }
                                };

                return Success(saved, changes);
            }
        }

        /// <summary>
        /// Reads the record back through DataReader by KeyID; when nothing is found it logs a
        /// warning and returns null.
        /// </summary>
        private JObject GetCacheChanges(long keyId)
        {
            var dataReader = new DataReader(SystemConfig, Logger);
            var updatedRecord = dataReader.GetOriginalEstimateByKeyId(keyId).FirstOrDefault();
            if (updatedRecord == null)
            {
                Logger.Warn($"Could not find Original Estimate record for KeyId: {keyId}");
            }
            return updatedRecord;
        }

        private long? GetKeyIDForOriginalEstimate(IDbTransaction trans, int jcco, string job, int phaseGroup, string phase, int costType)
        {
            string sql = @"SELECT KeyID FROM JCCH WHERE 
Job = @job AND Phase = @phase AND PhaseGroup = @phaseGroup AND JCCo = @jcco AND CostType = @costType";
            // The query runs on the transaction's own connection and transaction, so it sees
            // uncommitted work done earlier in this action.
            var keyId = trans.Connection.ExecuteScalar<long?>(sql, new { job, jcco, phaseGroup, phase, costType }, transaction: trans);

            return keyId;
        }

        /// <summary>
        /// This is the same JCJPEST form the add handler loads, created within the current
        /// transaction.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("JCJPEST", transaction);
        }
    }
}
