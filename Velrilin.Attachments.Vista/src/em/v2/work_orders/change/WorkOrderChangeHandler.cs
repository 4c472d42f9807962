/*
 * Applies a change action to one existing work order header. The record is found by the KeyID in
 * __key, or else by its EMCo and WorkOrder, loaded into the EMWOEdit form, updated from the input
 * and any __custom_fields, and saved in the given transaction. Before saving, a stored procedure
 * check may reject an Equipment change. After a successful save, the handler returns a cache
 * upsert built from a fresh read of the work order.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.work_orders.change
{
    public class WorkOrderChangeHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        private readonly WorkOrderServices _service;
        public WorkOrderChangeHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _service = new WorkOrderServices(SystemConfig, Logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("EMWOEdit", transaction);
        }

        /// <summary>
        /// Failures come back as results, not exceptions: an unknown key gives NotFound, a rejected
        /// equipment change or any thrown exception gives UnexpectedError, and save validation
        /// errors give Failed.
        /// </summary>
        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, JsonUtilities.ActionModels.ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                long? keyId = await RetrieveKeyIdAsync(inputObject["__key"], transaction);
                if (!keyId.HasValue)
                {
                    return NotFound().WithError("__key", $"No records for provided key found in Vista DB");
                }
                
                form.Load(keyId.Value, transaction);
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                var customFields = inputObject["__custom_fields"];
                if (customFields is JObject)
                {
                    form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                }

                // vspEMWHEquipChangeOK returns a message when the equipment change is not allowed.
                // A null or empty result lets the save go ahead.
                var hasEquipmentChanged = StoredProcedures.vspEMWHEquipChangeOK(
                    form.GetProperty("EMCo").Value, 
                    form.GetProperty("WorkOrder").Value, 
                    form.GetProperty("Equipment").Value, 
                    transaction);
                if(!string.IsNullOrEmpty(hasEquipmentChanged))
                {
                    return UnexpectedError().WithError("Equipment", hasEquipmentChanged);
                }

                var (success, result, validationErrors) = form.Save(transaction);

                if (!success)
                {
                    return Failed(validationErrors.ConvertToDefaultActionErrorResponse());
                }

                // The KeyID of the saved row is used to reread the work order, so the cache upsert
                // carries the saved values.
                var CacheUpdates = _service.GetCacheChanges(long.Parse(result.Single()["KeyID"].ToString()));

                return Success(new ChangeRemoveActionSuccessOutput(), CacheUpdates);
            }
            catch (Exception ex)
            {
                return UnexpectedError().WithError("__key", ex.Message);
            }
        }

        /// <summary>
        /// A KeyID in the key is used directly. Otherwise the key is read as a WorkOrderKey and
        /// looked up by EMCo and WorkOrder, giving null when no header matches.
        /// </summary>
        private async Task<long?> RetrieveKeyIdAsync(JToken inputKey, IDbTransaction transaction)
        {
            var keyIdToken = inputKey["KeyID"];
            if (keyIdToken != null)
            {
                return keyIdToken.Value<long>();
            }
            return await _service.GetWorkOrderKeyIdAsync(
                inputKey.ToObject<WorkOrderKey>(),
                transaction);
        }
    }

}
