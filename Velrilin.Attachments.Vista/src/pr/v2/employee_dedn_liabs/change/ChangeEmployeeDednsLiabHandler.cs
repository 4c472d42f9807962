/*
 * Updates an existing employee deduction/liability record through the PREmplDL form. The record is
 * found from the payload's __key, either by its KeyID or by a lookup on PRCo, Employee and DLCode.
 * The form is loaded and the payload fields and optional sections are applied; the shared service
 * then clears switched-off fields and validates before Save. No defaults are applied, because the
 * loaded record already supplies values. On success it returns an empty output and a cache upsert
 * of the saved row.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs._Models;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs.change
{
    public class ChangeEmployeeDednsLiabHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeEmployeeDednsLiabHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PREmplDL", transaction, companyFieldOverride: "PRED");
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(
            Form form,
            IDbTransaction transaction,
            JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<EmployeeDednLiabKey>();
            // A KeyID of 0 means none was supplied, so the natural key is looked up. GetKeyID also
            // gives 0 when no row matches, such as a wrong Employee, which ends in NotFound.
            var keyId = key.KeyID == 0 ? EmployeeDednsLiabService.GetKeyID(key, transaction) : key.KeyID;
            if (keyId == 0)
            {
                return NotFound()
                    .WithError("__key", "No records for provided key found in Vista DB");
            }

            form.Load(keyId, transaction, false);

            // Payload values are applied over the loaded record, top level first and then each
            // optional section in this order.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            if (inputObject["__custom_fields"] is JObject customFieldsObject)
                form.SetFormPropertiesAndActivateFromJToken(customFieldsObject, transaction);
            if (inputObject["__RoutineInformation"] is JObject routineInformationObject)
                form.SetFormPropertiesAndActivateFromJToken(routineInformationObject, transaction);
            if (inputObject["__Calculations"] is JObject calculationsObject)
                form.SetFormPropertiesAndActivateFromJToken(calculationsObject, transaction);
            if (inputObject["__MinimumNetPay"] is JObject minimumNetPayObject)
                form.SetFormPropertiesAndActivateFromJToken(minimumNetPayObject, transaction);
            if (inputObject["__AutoAPOverrides"] is JObject autoAPOverridesObject)
                form.SetFormPropertiesAndActivateFromJToken(autoAPOverridesObject, transaction);

            // Clearing works on the merged values, so changing a flag such as EmplBased to N also
            // clears its dependent fields even when the payload did not touch them.
            EmployeeDednsLiabService.ClearDeactivatedFields(form, transaction);
            var validationResult = EmployeeDednsLiabService.ValidateForm(form, transaction);
            if (validationResult != null && validationResult.Any())
            {
                var response = UnexpectedError();
                validationResult.ForEach(o => response.WithError(o.fieldName, o.message));
                return response;
            }

            var (isSuccessfull, changedRecords, validationResults) = form.Save(transaction);

            if (!isSuccessfull)
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());

            var changedRow = changedRecords.First();

            var actionResult = new ChangeRemoveActionSuccessOutput();
            // The KeyID is read back from the saved row for the cache refresh.
            keyId = int.Parse(changedRow["KeyID"].ToString());
            var cacheChanges = EmployeeDednsLiabService.GetCacheChanges(keyId, SystemConfig, Logger);

            return Success(actionResult, cacheChanges);
        }
    }
}
