/*
 * Applies a change to an existing SLCT compliance row through the SLComply form, within the given
 * transaction. The handler resolves the KeyID from the input __key and loads the record into the
 * form. It then sets standard fields followed by custom fields and saves. On success it builds a
 * cache upsert from the row read back after the save.
 */
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Data;
using GnetLogger;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Threading.Tasks;
using System.Linq;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.sl.v2.compliances.change
{
    public class ChangeCompliancesHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeCompliancesHandler(
           ViewpointSystemConfig systemConfig,
           ILogger logger,
           IOrganizationContext organizationContext
           ) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SLComply",
                transaction,
                "SLCT",
                null,
                null,
                null
                );
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput,ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var cmpCode = inputObject["__key"].ToObject<sl.v2.compliances.Models.ComplianceKey>();

            // A nonzero KeyID in the key is used directly; otherwise the four natural-key fields
            // are looked up. A result of 0 from either path means not found.
            var keyId = (cmpCode.KeyID != 0) 
                ? cmpCode.KeyID
                : CompliancesService.GetKeyID(cmpCode, transaction)
                ;

            if (keyId == 0)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            // load the existing Record
            form.Load(keyId, transaction, false);

            // set this identifier; without it the form will assume 'New Record' mode
            form.SetProperty(-1, form.PropValue<int>("SLCo"), transaction);


            // Custom fields are applied after the standard properties, so a value present in both
            // ends up with the custom one.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            var customFields = inputObject["__custom_fields"] as JObject;

            if (customFields != null)
            {                
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            var (result, data, errors) = form.Save(transaction);

            if (!result)
            {
                return Failed(errors.ConvertToDefaultActionErrorResponse());
            }

            var dataFirst = data.First();

            var output = new ChangeRemoveActionSuccessOutput();

            // The cache update is keyed by the KeyID the save reports, not the one looked up
            // earlier.
            keyId = int.Parse(dataFirst["KeyID"].ToString());

            var cacheChanges = CompliancesService.GetCacheChanges(keyId, transaction, this.SystemConfig, this.Logger);

            return Success(output, cacheChanges);
        }
    }
}
