/*
 * Changes an existing material unit-of-measure record on the HQMU form, running inside the
 * FormV2BasedActionHandler pipeline, which takes the form from CreateForm and the result from
 * HandleQueuedActionAsync. The __key is resolved through MaterialServices.LoadKeyAsync, and a
 * missing key or KeyID returns Not Found. When the input sets Conversion, Material is re-applied,
 * omitted Cost and Price are unmarked, and the conversion calculation runs. Custom fields are
 * applied next, then the form is saved. A failed save returns converted validation errors; success
 * returns an empty output and cache changes for the resolved key.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials.change_addlum
{
    using Velrilin.Attachments.JsonUtilities.ActionModels;
    using Velrilin.Attachments.Vista.ActionProcessor;
    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Attachments.Vista.FormToolingV2;
    using GnetLogger;
    using hq.v2.materials._Models;
    using PriviNia.Core;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Threading.Tasks;
    using Velrilin.Attachments.Vista;

    public class ChangeMaterialAddlumHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeMaterialAddlumHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("HQMU", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<MaterialAddlumKey>();

            var loadedKey = await MaterialServices.LoadKeyAsync(key, transaction);
            if (loadedKey == null || !loadedKey.KeyID.HasValue)
            {
                return NotFound().WithError("No records for provided key found in Vista DB");
            }

            
            // The form is loaded by the resolved KeyID, then the input copy writes over it.
            form.Load(loadedKey.KeyID.Value, transaction, false);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // Only a Conversion supplied in the input triggers the recalculation; Material is
            // re-set to its own loaded value through SetFormPropertyAndActivate, so it is set and
            // active before the calculation.
            if (form.GetProperty("Conversion")?.IsSet == true)
            {
                form.SetFormPropertyAndActivate("Material", form.GetProperty("Material").Value, transaction);

                if (inputObject["Cost"] == null)
                {
                    form.GetProperty("Cost").IsSet = false;
                }
                if (inputObject["Price"] == null)
                {
                    form.GetProperty("Price").IsSet = false;
                }

                MaterialServices.UMConvFactorCalc(form, transaction);
            }

            if (inputObject["__custom_fields"] != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__custom_fields"], transaction);
            }


            // Custom fields are already on the form here, so they are saved together with the main
            // fields.
            var result = form.Save(transaction);
            var success = result.success;
            var validationResults = result.validationResults;
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }


            var output = new ChangeRemoveActionSuccessOutput();

            var cacheChanges = await MaterialServices.GetCacheChanges(loadedKey, SystemConfig, Logger);

            return Success(output, cacheChanges);
        }
    }
}
