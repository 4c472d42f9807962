/*
 * Changes an existing quote price override through the "MSQuotePriceOverrides" form. The "__key"
 * object is resolved to a record KeyID by the shared service, and that record is loaded into the
 * form. Input fields and then custom fields are applied, and the form is saved. The result is an
 * empty success output plus cache changes for the saved KeyID. A KeyID of 0 gives NotFound, and
 * any exception becomes an UnexpectedError reported against "__key".
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override._Model;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ms.v2.quote_prc_override.change
{
    public class MsQuotePrcOverridesChangeHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        private readonly QuotePrcOverridesServices _service;

        public MsQuotePrcOverridesChangeHandler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _service = new QuotePrcOverridesServices(systemConfig, logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("MSQuotePriceOverrides", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = inputObject["__key"].ToObject<QuotePrcOverrideKey>();

                var recId = _service.GetQuotePrcOverridesKeyId(key);

                // A KeyID of 0 is taken to mean no matching record, so nothing is loaded or saved.
                if (recId == 0)
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");

                form.Load(recId, transaction);
                // Input values overlay the loaded record, so fields absent from the input keep
                // their stored values.
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                //Special Case, if you need to compare two properties this is done after all object properties are applied
                //for someone to make to make a dynamic dynamic check so any form field can be validated 
                var customFields = inputObject["__custom_fields"] as JObject;
                if (customFields != null)
                {
                    form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                }

                var (saveSuccessful, savedForms, validationResults) = form.Save(transaction);

                if (!saveSuccessful)
                {
                    return Failed(validationResults.ConvertToDefaultActionErrorResponse());
                }

                // KeyID is re-read from the saved form to compute cache changes, instead of
                // reusing the looked-up value.
                recId = int.Parse(savedForms.First()["KeyID"].ToString());
                var cachChanges = _service.GetCacheChanges(recId);

                return Success(new ChangeRemoveActionSuccessOutput(), cachChanges);
            }
            catch (Exception e)
            {
                // Every exception is reported against "__key", including ones raised by load or
                // save rather than by key parsing.
                return UnexpectedError().WithError("__key", e.Message);
            }

        }
    }
}
