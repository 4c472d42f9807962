/*
 * Updates an existing equipment record through the form layer inside the caller's transaction. The
 * input's __key is resolved to a KeyID, and the form is loaded by that KeyID and overlaid with the
 * input and its custom field, meter and ownership sections. The inherited rule steps run next. The
 * EMEM row's ChangeInProgress flag is then checked: if it is already 'Y' the request ends as
 * BadRequest; otherwise it is set to 'Y', the form is saved, and the flag is cleared once the save
 * returns. Helpers return a (value, failure) tuple and the handler stops at the first non-null
 * failure, while exceptions become UnexpectedError with their message.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.equipment.change
{
    public class Handler : EquipmentActionHandlerBase<EquipmentChangeActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<EquipmentChangeActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {

                //Get the row Identifier (KeyID) for the form to save
                var keyId = RetrieveKeyId(transaction, inputObject);
                // A non-null failure means no equipment matched __key; value is null in that case,
                // so it must not reach the later steps.
                if (keyId.failure != null)
                {
                    return keyId.failure;
                }

                // Loading comes before every overlay so that input and aggregation values are
                // written onto the existing record, not a blank form.
                SetMainForm(keyId.value, form, inputObject, transaction);
                SetFormAggregation(form, inputObject, "__custom_fields", transaction);
                SetFormAggregation(form, inputObject, "Meters", transaction);
                SetFormAggregation(form, inputObject, "Ownership", transaction);

                ApplyComponentsRules(form, transaction);
                ApplyEquipmentsRules(form, transaction);
                ApplyOwnershipRules(form, transaction);

                // Returns null when no row with this KeyID has ChangeInProgress = 'Y'; otherwise
                // the handler stops before marking or saving.
                var inProgressResult = VerifyRecordCurrentlyChangeInProgress(keyId.value, transaction);
                if (inProgressResult != null)
                {
                    return inProgressResult;
                }

                SetRecordToChangeInProgress(keyId.value, transaction);

                var saveResult = SaveEquipment(form, transaction);

                // Release runs as soon as SaveEquipment returns, whether the save succeeded or
                // failed, so a validation failure still clears the flag before returning.
                ReleaseRecordToChangeInProgress(keyId.value, transaction);

                if (saveResult.failure != null)
                {
                    return saveResult.failure;
                }

                return CreateResponse(saveResult.dictionary);
            }
            catch (Exception ex)
            {
                // Any exception in the try block, including the load failure raised by
                // SetMainForm, is reported with only its message.
                return UnexpectedError()
                    .WithError(ex.Message);
            }
        }

        /// <summary>
        /// Marks the row inside the same transaction. keyId must have a value, since Nullable.Value
        /// throws InvalidOperationException when it is null.
        /// </summary>
        private static void SetRecordToChangeInProgress(int? keyId, IDbTransaction transaction)
        {
            transaction.Connection.Execute("UPDATE EMEM SET ChangeInProgress = 'Y' WHERE KeyID = @KeyID", new { KeyID = keyId.Value }, transaction);
        }

        private static void ReleaseRecordToChangeInProgress(int? keyId, IDbTransaction transaction)
        {
            // The flag is set back to null rather than another letter; the in-progress check
            // matches only 'Y', so null reads as free.
            transaction.Connection.Execute("UPDATE EMEM SET ChangeInProgress = null WHERE KeyID = @KeyID", new { KeyID = keyId.Value }, transaction);
        }

        /// <summary>
        /// A failed Load is turned into an exception whose message is Item2. The catch in
        /// HandleQueuedActionAsync turns it into an UnexpectedError.
        /// </summary>
        private void SetMainForm(int? keyId, Form form, JObject inputObject, IDbTransaction transaction)
        {
            //Load the form
            var loadResult = form.Load(keyId.Value, transaction);
            if (!loadResult.Item1)
            {
                throw new Exception(loadResult.Item2);
            }

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
        }

        private FormResult<EquipmentChangeActionSuccess, ActionErrorResponseV1> VerifyRecordCurrentlyChangeInProgress(int? keyId, IDbTransaction transaction)
        {
            // WITH (NOLOCK) lets the count read the flag without waiting on locks held by other
            // transactions; any count above zero means a change is already marked.
            var count = transaction.Connection.ExecuteScalar<int>("SELECT COUNT(*) FROM EMEM WITH (NOLOCK) WHERE KeyID = @KeyID AND ChangeInProgress = 'Y'", new { KeyID = keyId.Value }, transaction);

            if (count == 0)
            {
                return null;
            }

            return BadRequest()
                .WithError("__key", "The specified equipment is being changed by another user and cannot be updated.");
        }

        /// <summary>
        /// On success only dictionary is set, and on failure only failure is set. Validation errors
        /// give Failed, and a successful save with no record gives UnexpectedError.
        /// </summary>
        private (IDictionary<string, object> dictionary, FormResult<EquipmentChangeActionSuccess, ActionErrorResponseV1> failure) SaveEquipment(Form form, IDbTransaction transaction)
        {
            var saveResult = form.Save(transaction);
            var saveResultStatus = saveResult.Item1;
            var saveResultRecords = saveResult.Item2;
            var saveResultValidationResults = saveResult.Item3;
            if (!saveResultStatus)
            {
                return (null, Failed(saveResultValidationResults.ConvertToActionErrorResponse()));
            }

            // SingleOrDefault yields null for an empty record set, which falls through to the
            // logged error below, and throws if more than one record comes back.
            var savedEntryRecord = saveResultRecords.SingleOrDefault();
            if (savedEntryRecord != null)
            {
                return (savedEntryRecord, null);
            }

            Logger.Error("Equipment save status was true, but was not found in the saved record set.");
            return (null, UnexpectedError()
                .WithError("Equipment save status was true, but was not found in the saved record set."));
        }

        /// <summary>
        /// The __key token is mapped onto EquipmentKey and resolved through GetEquipmentKeyId; a
        /// null KeyID becomes NotFound with the error attached to __key.
        /// </summary>
        private (int? value, FormResult<EquipmentChangeActionSuccess, ActionErrorResponseV1> failure) RetrieveKeyId(IDbTransaction transaction, JObject inputObject)
        {
            var keyObject = inputObject.SelectToken("__key");
            var recordToFind = keyObject.ToObject<EquipmentKey>();
            var savedEntryErmhRecord = GetEquipmentKeyId(recordToFind, transaction);
            if (savedEntryErmhRecord != null)
            {
                return (savedEntryErmhRecord, null);
            }

            return (null, NotFound()
                .WithError("__key", "No records for provided key found in Vista DB"));
        }

        /// <summary>
        /// Unlike the add handler, all three values are read back from the saved record. EMCo and
        /// KeyID go through ToString and then int.Parse, so a stored 5 becomes 5.
        /// </summary>
        private FormResult<EquipmentChangeActionSuccess, ActionErrorResponseV1> CreateResponse(IDictionary<string, object> savedEntryRecord)
        {
            var responseData = new EquipmentChangeActionSuccess
            {
                Equipment = savedEntryRecord["Equipment"].ToString(),
                EMCo = int.Parse(savedEntryRecord["EMCo"].ToString()),
                KeyID = int.Parse(savedEntryRecord["KeyID"].ToString())
            };

            var cacheChanges = GetCacheChanges(responseData.KeyID);

            return Success(responseData, cacheChanges);
        }
    }
}
