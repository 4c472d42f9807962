/*
 * Changes an existing PO compliance row through the POComply form. The row is found by KeyID, or
 * by POCo, PO, CompCode and Seq when KeyID is zero. The form loads it, takes input and custom
 * fields, has type-dependent fields cleared, and saves. Success returns an empty output plus a
 * cache upsert of the reread row, and an unknown key returns NotFound before the form is loaded.
 */
using System;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.po.v2.compliances._Models;

namespace Velrilin.Attachments.Vista.po.v2.compliances.change
{
    public class ChangeCompliancesHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {


        public ChangeCompliancesHandler(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("POComply", transaction, "POCo");
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction,
            JObject inputObject)
        {
            var complianceKey = inputObject["__key"].ToObject<ComplianceKey>();
            // A KeyID of 0 means none was supplied, so the natural key is looked up; that lookup
            // also yields 0 when nothing matches.
            var keyId = complianceKey.KeyID != 0 ? complianceKey.KeyID : GetKeyID(complianceKey, transaction);

            if (keyId == 0)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            form.Load(keyId, transaction: transaction);
            // Input is applied after Load, so it overrides the loaded values it names.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction: transaction);

            if (inputObject["__custom_fields"] is JObject customPropertiesObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customPropertiesObject, transaction: transaction);
            }

            // Sanitising uses the CompCode after the change, so switching codes can clear ExpDate
            // or reset Complied.
            CompliancesService.SanatizeRecord(form, transaction);

            var (success, _, validations) = form.Save(transaction: transaction);


            if (!success)
            {
                return Failed(validations.ConvertToDefaultActionErrorResponse());
            }

            var outputModel = new ChangeRemoveActionSuccessOutput
            {
            };

            return Success(outputModel, CompliancesService.GetCacheChanges(SystemConfig, Logger, keyId));
        }
        /// <summary>
        /// The nullable scalar turns a missing row into null, which GetValueOrDefault maps to 0;
        /// the ComplianceKey's properties supply the SQL parameters by name.
        /// </summary>
        private long GetKeyID(ComplianceKey complianceKey, IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<Int64?>(@"SELECT KeyID FROM POCT WITH (NOLOCK) WHERE POCo=@POCo AND PO=@PO AND CompCode=@CompCode AND Seq=@Seq" ,complianceKey, transaction)
                .GetValueOrDefault();
        }


    }
}
