/*
 * Updates an existing HREH row through the HREmploymentHistory form and returns an empty success
 * output with a cache upsert. The row is found from the __key object: its KeyID is used when
 * non-zero, and otherwise the HRCo/HRRef/Seq lookup in ResourceEmpHistoryService. The form is
 * loaded for that KeyID and the input and any __custom_fields object are applied. A successful
 * save is followed by GetCacheChanges on the saved record's KeyID.
 */
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.hr.v2.resource_emp_history._Models;

namespace Velrilin.Attachments.Vista.hr.v2.resource_emp_history.change
{
    public class ResourceEmpHistoryChangeHandler :
        FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ResourceEmpHistoryChangeHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("HREmploymentHistory", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>>
            HandleQueuedActionAsync(Form form,
                IDbTransaction transaction,
                JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<ResourceEmpHistoryKey>();
            var keyId = key.KeyID != 0 ? key.KeyID : ResourceEmpHistoryService.GetKeyID(key, transaction);
            // Zero means the lookup found nothing, so the action stops with NotFound before any
            // form work.
            if (keyId == 0)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            form.Load(keyId, transaction, false);

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            if (inputObject["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            var (saved, records, validationErrors) = form.Save(transaction);

            if (!saved)
            {
                return Failed(validationErrors.ConvertToDefaultActionErrorResponse());
            }

            // Unlike the add handler, this method has no try/catch, so First throws if Save
            // reports success but returns no records.
            var record = records.First();
            var output = new ChangeRemoveActionSuccessOutput();
            // The KeyID for the cache change is taken from the saved record rather than from the
            // earlier lookup.
            keyId = int.Parse(record["KeyID"].ToString());

            var cacheChanges = ResourceEmpHistoryService.GetCacheChanges(
                keyId,
                "upsert",
                transaction,
                SystemConfig,
                Logger);

            return Success(output, cacheChanges);
        }
    }
}
