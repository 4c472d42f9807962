/*
 * Changes an existing bill-of-materials header through the "INBillMatls" form. The natural key
 * from the input's "__key" is resolved to a KeyID, and that record is loaded into the form. The
 * input's fields, then any "__custom_fields", are applied, and the form is saved inside the
 * caller's transaction. On success, cache changes for the saved header are returned with the
 * output.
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
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats.change
{
    public class InBillOfMatsChangeHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public InBillOfMatsChangeHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction) => FormFactory.LoadForm<Form>("INBillMatls", transaction);

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {

            try
            {
                var keyOfInputObject = inputObject["__key"].ToObject<BillOfMatsKey>();
                // A result of 0 means no header matches the key.
                var keyOfObjectToChange = BillOfMatsServices.GetBillOfMatsKeyId(keyOfInputObject, SystemConfig, Logger);

                if (keyOfObjectToChange == 0)
                {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }

                // Loading the existing record first means only the fields present in the input
                // overwrite stored values.
                form.Load(keyOfObjectToChange, transaction, false);

                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                // Custom fields are applied after the standard fields, and only when
                // "__custom_fields" is an object.
                var customFields = inputObject["__custom_fields"] as JObject;
                if (customFields != null)
                {
                    form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                }

                var (success, records, validations) = form.Save(transaction);

                if (!success)
                {
                    return Failed(validations.ConvertToDefaultActionErrorResponse());
                }

                // The KeyID is re-read from the first saved record, and cache changes are built
                // for that record.
                keyOfObjectToChange = int.Parse(records.First()["KeyID"].ToString());

                var cacheChanges = await BillOfMatsServices.GetCacheChangesAsync((int)keyOfObjectToChange, SystemConfig, Logger);

                return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);

            }
            catch (Exception e)
            {
                // Any exception, including a missing "__key" or an unparsable KeyID, becomes an
                // unexpected-error result attached to "__key".
                return UnexpectedError().WithError("__key", e.Message);
            }
 

        }
    }
}
