/*
 * Updates one existing EM work order item through the EMWOEditItems form and returns cache changes
 * for its parent work order. The item's KeyID is taken directly from __key or looked up from its
 * composite key. The form is then loaded with that row, and the input fields are written on top,
 * followed by any __custom_fields. Fields that do not fit the item's InHseSubFlag are cleared
 * before validation and save, and the saved row supplies the work order key used to build the
 * cache changes. Any exception returns an UnexpectedError on __key.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using PriviNia.Core;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;


namespace Velrilin.Attachments.Vista.em.v2.work_orders.change
{
    public class WorkOrderChangeItemHandler  : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        private readonly WorkOrderServices _service;

        public WorkOrderChangeItemHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
             _service = new WorkOrderServices(SystemConfig, Logger);
        }
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("EMWOEditItems", transaction, "EMCo");
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {            
               
                var key = await RetrieveItemKeyIdAsync(inputObject["__key"], transaction);

                if (!key.HasValue)
                {
                    // Returns before the form is touched, so nothing is saved for an unknown key.
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }
                form.Load(key.Value, transaction);

                // Some columns may not have a default value, so we need to prevent from data being releted to each fields
                // Because ItemType is a required field, IN will be default value when process updated. IN -> restock Qty setting
                // Through WorkOrderRelatedMaterial, update restock Qty. So this field should have 2, not the IN value. 
                form.ApplyDefaultValueIfNotSet(370, 2, transaction);



                //===========================Custom field===================================
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
                var customfieldsh = inputObject["__custom_fields"];
                if (customfieldsh is JObject customInputSubObj)
                {
                    // Custom fields are applied after the standard ones, so a custom value
                    // overrides a top-level property of the same name.
                    form.SetFormPropertiesAndActivateFromJToken(customInputSubObj, transaction);
                }
                //===========================Custom field===================================


                
                // Using WorkOrder item type column, we should decide what column need fill with json. OutSide work is O InHouse work is I

                if (form.GetProperty("InHseSubFlag").GetValue<string>() != "O")
                {
                    form.SetProperty("QuoteAmt", null, transaction);
                }

                if (form.GetProperty("InHseSubFlag").GetValue<string>() != "I")
                {
                    form.SetProperty("EstHrs", null, transaction);
                }

                // Need form value fill all required fields
                var validationErrors = _service.Validate(form);

                // Validate returns null when the form passes; a non-null result is turned into a
                // failed response and nothing is saved.
                if (validationErrors != null)
                {
                    return Failed(validationErrors.ConvertToDefaultActionErrorResponse());
                }

                var (success, records, saveValidationErrors) = form.Save(transaction);

                if (!success)
                {
                    return Failed(saveValidationErrors.ConvertToDefaultActionErrorResponse());
                }
                

                // The parent work order's KeyID is resolved from the saved row because
                // GetCacheChanges takes the work order's KeyID, not the item's.
                var workOrderKeyId = await _service.GetWorkOrderKeyIdAsync(
                    new WorkOrderKey
                    {
                        EMCo = int.Parse(records.Single()["EMCo"].ToString()),
                        WorkOrder = records.Single()["WorkOrder"].ToString()
                    },
                    transaction);


                var cacheChanges = _service.GetCacheChanges(workOrderKeyId.Value);

                return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);
            }
            catch (Exception ex)
            {

                return UnexpectedError().WithError("__key", ex.Message);
            }


        }

        private async Task<long?> RetrieveItemKeyIdAsync(JToken inputKey, IDbTransaction transaction)
        {
            // If the key object carries a KeyID, it is used as is; otherwise the key is converted
            // to a WorkOrderItemKey and looked up, and that lookup may return null.
            var keyIdToken = inputKey[nameof(Vista3xScripts.EMWOEditItems.KeyID)];

            return keyIdToken != null ? keyIdToken.Value<long>() : await _service.GetWorkOrderItemKeyIdAsync(inputKey.ToObject<WorkOrderItemKey>(), transaction);
        }
    }
}
