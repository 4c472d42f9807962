/*
 * Adds a new employee deduction/liability record from a posted JSON payload through the PREmplDL
 * form, inside the transaction supplied by the base handler. The payload's top level and its
 * optional grouped sections are copied onto the form, and unset flags get defaults. The shared
 * service then clears switched-off fields and validates before Save. On success it returns the new
 * record's key and a cache upsert; on failure it returns error responses.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using _Models = Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs._Models;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs.add
{
    /*
     * NOTES:
     * 1. The JToken will be the payload the API will Post. 
     * 2. Use FormExtension to populate the form object with the payload things are essentially name/value pairs" 
     */
    public class AddEmployeeDednLiabsHandler : FormV2BasedActionHandler<_Models.EmployeeDednLiabKey>
    {
        public AddEmployeeDednLiabsHandler(ViewpointSystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>(
                "PREmplDL",
                transaction,
                companyFieldOverride: "PRCo");
        }

        protected override async Task<FormResult<_Models.EmployeeDednLiabKey, ActionErrorResponse>> HandleQueuedActionAsync(
            Form form,
            IDbTransaction transaction,
            JObject inputObject)
        {
            // Starts a new record for the company given in the payload's PRCo.
            form.Add(transaction, inputObject["PRCo"].Value<int>());
            // GLCo and VendorGroup are activated explicitly, since VendorGroup may later be filled
            // from PRDL in ClearDeactivatedFields.
            form.ActivateFormProperties(new[] { "GLCo", "VendorGroup" });

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Each grouped section is optional and is applied after the top-level fields, in this
            // order, so a field repeated in a later section is set last.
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

            // Defaults fill only fields that are still unset, so flags such as EmplBased and
            // CSAllocYN have a value before ClearDeactivatedFields calls ToString on them.
            form.ApplyDefaultValueIfNotSet("MiscAmt", 0, transaction);
            form.ApplyDefaultValueIfNotSet("SuperWeeklyMin", 0, transaction);
            form.ApplyDefaultValueIfNotSet("EmplBased", "N", transaction);
            form.ApplyDefaultValueIfNotSet("OverMiscAmt", "N", transaction);
            form.ApplyDefaultValueIfNotSet("OverCalcs", "N", transaction);
            form.ApplyDefaultValueIfNotSet("OverLimit", "N", transaction);
            form.ApplyDefaultValueIfNotSet("NetPayOpt", "N", transaction);
            form.ApplyDefaultValueIfNotSet("AddonType", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CSAllocYN", "N", transaction);
            // Clearing runs before validation so the rules see flags already forced off; for
            // example, EmplBased N makes CSAllocYN N.
            EmployeeDednsLiabService.ClearDeactivatedFields(form, transaction);

            var validationResult = EmployeeDednsLiabService.ValidateForm(form, transaction);
            // Every rule failure is attached as a field error to one response, and nothing is
            // saved.
            if (validationResult != null && validationResult.Any())
            {
                var response = UnexpectedError();
                validationResult.ForEach(o => response.WithError(o.fieldName, o.message));
                return response;
            }

            var (isSuccessfull, insertedRecords, validationResults) = form.Save(transaction);

            if (!isSuccessfull)
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());

            // The first inserted row carries the generated KeyID and the key columns, which are
            // read back as text and parsed into the returned key.
            var insertedRow = insertedRecords.First();
            var actionResult = new _Models.EmployeeDednLiabKey()
            {
                PRCo = int.Parse(insertedRow["PRCo"].ToString()),
                Employee = int.Parse(insertedRow["Employee"].ToString()),
                DLCode = int.Parse(insertedRow["DLCode"].ToString()),
                KeyID = int.Parse(insertedRow["KeyID"].ToString())
            };
            var cacheChanges = EmployeeDednsLiabService.GetCacheChanges(actionResult.KeyID, SystemConfig, Logger);

            return Success(actionResult, cacheChanges);
        }
    }
}
