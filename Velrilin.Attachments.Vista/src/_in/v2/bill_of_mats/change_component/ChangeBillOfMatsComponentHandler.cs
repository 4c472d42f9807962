/*
 * Changes one bill-of-materials component through the "INBillMatlsDetail" form. The component key
 * from "__key" is resolved to a KeyID inside the caller's transaction. That record is loaded, and
 * the input and any custom fields are applied and saved. Cache changes are then gathered for the
 * parent header rather than for the component, using the parent key read back from the saved
 * record. Exceptions are not caught in this method.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Dapper;
using static Velrilin.Attachments.Vista.FormToolingV2.FormFactory;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats.change_component
{
    public class ChangeBillOfMatsComponentHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeBillOfMatsComponentHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction) => LoadForm<Form>("INBillMatlsDetail", transaction);

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var keyOfComponentFromInput = inputObject["__key"].ToObject<BillOfMatsComponentKey>();	
            // The lookup runs on the same transaction as the form save, and a result of 0 means no
            // component matches.
            var keyOfComponentInViewpoint = await BillOfMatsServices.GetBillOfMatComponentKeyIdAsync(keyOfComponentFromInput, transaction);

            if (keyOfComponentInViewpoint == 0)
            {
                return NotFound()
                    .WithError("__key", "No records for provided key found in Vista DB");
            }        

            form.Load(keyOfComponentInViewpoint, transaction, false);

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            var customFields = inputObject["__custom_fields"];
            // Custom fields are applied only when "__custom_fields" is a JSON object; a null or
            // any other token is skipped.
            if (customFields is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }
            var (success, records, validations) = form.Save(transaction);

            if (!success)
            {
                return Failed(validations.ConvertToDefaultActionErrorResponse());
            }

            // Single throws unless the save returned exactly one record.
            var record = records.Single();

            // The parent key is rebuilt from the saved row. For example, INCo "1", LocGroup "2",
            // MatlGroup "3" and FinMatl "ABC" resolve to the KeyID of that header. int.Parse
            // throws if any of these fields is missing or not numeric.
            var KeyIDBillMat = BillOfMatsServices.GetBillOfMatsKeyId(new BillOfMatsKey { INCo = int.Parse(record["INCo"].ToString()), LocGroup = int.Parse(record["LocGroup"].ToString()), MatlGroup = int.Parse(record["MatlGroup"].ToString()), FinMatl = record["FinMatl"].ToString() }, SystemConfig, Logger);

            var cacheChanges = await BillOfMatsServices.GetCacheChangesAsync(KeyIDBillMat, SystemConfig, Logger);

            return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);
        }
    }
}
