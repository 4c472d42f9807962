/*
 * Adds an agreement by driving the SMAgreement form inside the caller's transaction.
 * HandleQueuedActionAsync creates the record for the company given in SMCo and applies the input
 * and custom fields. It then runs defaults and record processing, saves, recalculates the total
 * remaining, and returns the new key with its cache changes. A failed save or recalculation
 * returns a Failed result built from the errors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.sm.v2.agreements._Models;
using Velrilin.Attachments.Vista.ActionProcessor;
using GnetLogger;

namespace Velrilin.Attachments.Vista.sm.v2.agreements.add
{
    public class AddAgreementsHandler : FormV2BasedActionHandler<AgreementsKey>
    {
        public AddAgreementsHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory
                .LoadForm<Form>("SMAgreement", transaction);
        }

        protected override async Task<FormResult<AgreementsKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var SMEnterpriseCo = inputObject["SMCo"].Value<int>();

            form.Add(transaction, SMEnterpriseCo);

            // Set properties
            // foreign key properties should always be first
            form.ActivateFormProperties(new[] { "CustGroup", "RevenueRecognition" });
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Turned off after the bulk set, so even when the input supplies StartDate or
            // BillingReduction, those properties are inactive when defaults, processing and save
            // run.
            form.GetProperty("StartDate").IsActive = false;
            form.GetProperty("BillingReduction").IsActive = false;

            // The pattern match skips this step when __custom_fields is missing or is not a JSON
            // object.
            if (inputObject["__custom_fields"] is JObject customFields)
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            AgreementsServices.SetDefaultValues(form, transaction);

            // Services must be called before save!
            AgreementsServices.ProcessRecord(form, transaction);

            // Save
            var (isValid, records, errors) = form.Save(transaction);
            if (!isValid)
            {
                return Failed(errors.ConvertToDefaultActionErrorResponse());
            }

            // Only the first saved record builds the key. Its SMAgreementID drives both the
            // total-remaining recalculation and the cache lookup below.
            var newRecord = new AgreementsKey(records.First());

            // After the record is saved, the agreement total remaining must be recalculated
            (isValid, errors) = AgreementsServices.UpdateTotalRemaining(form, newRecord.SMAgreementID, inputObject, transaction);
            if (!isValid)
            {
                return Failed(errors.ConvertToDefaultActionErrorResponse());
            }

            var cacheChanges = new AgreementsCacheChange(SystemConfig, Logger)
                    .GetCacheChanges(newRecord.SMAgreementID);

            return Success(newRecord, cacheChanges);
        }

    }
}
