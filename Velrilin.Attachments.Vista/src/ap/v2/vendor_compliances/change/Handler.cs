/*
 * Updates one vendor compliance record through the APVendComp form and reports the changed row as
 * a cache update. The input's __key is resolved to a KeyID, the form loads that record, is
 * populated from the input and its __custom_fields, and is then saved. When __updatePO or
 * __updateSL is Y, vspAPAddComplianceToPOSL pushes the change to PO and SL records in the same
 * transaction. Finally the row is reread by KeyID and returned with the success body.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models;
using Newtonsoft.Json;
using System.Linq;
using Dapper;
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._DataAccess;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances.change
{
    /// <summary>
    /// Primary workflow that operates on the Vendor Compliance resource.
    /// 
    /// Load the Vendor Compliance form based on the provided key.
    /// Activate the Vendor Compliance form.
    /// Save the Vendor Compliance form based on input.
    /// </summary>
    public class Handler :
        FormBasedActionHandler<VendorComplianceSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        /// <summary>
        /// Builds the APVendComp form inside the supplied transaction; APCo is passed to
        /// FormFactory.LoadForm as its extra argument.
        /// </summary>
        protected override Form CreateForm(
            IDbTransaction transaction)
        {
            var form = FormFactory.LoadForm<Form>(@"APVendComp", transaction, "APCo");

            return form;
        }

        protected override async Task<FormResult<VendorComplianceSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(
            Form form,
            IDbTransaction transaction,
            JObject inputObject)
        {

            // Runs before the form is populated, because RetrieveKeyId strips __key from
            // inputObject, and inputObject is later applied to the form as property values.
            var (keyId, keyResult) = RetrieveKeyId(inputObject, transaction);

            if (keyResult != null)
            {
                // A key that matches no row ends the action with a not-found result before the
                // form is loaded.
                return keyResult;
            }

            // Load reports success in Item1 and a message in Item2. A failed load is thrown as an
            // exception rather than returned as a failure result.
            var result = form.Load(keyId, transaction);

            if (!result.Item1)
            {
                throw new Exception(result.Item2);
            }

            // Top-level input properties are applied first and those nested in __custom_fields
            // last, each within the same transaction.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // Set All Custom Fields
            if (inputObject["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // Save returns success in Item1, the saved records in Item2 and errors in Item3; on
            // failure the errors are converted to the action's error format.
            var saveResult = form.Save(transaction);

            if (!saveResult.Item1)
            {
                return Failed(saveResult.Item3.ConvertToActionErrorResponse());
            }

            // SingleOrDefault expects at most one saved record and throws if there are several;
            // zero records is handled below as an unexpected error.
            var affectedRecord = saveResult.Item2.SingleOrDefault();

            if (affectedRecord == null)
            {
                var errorMessage =
                    "Vendor compliances save status was true, but was not found in the saved record set.";

                Logger.Error(errorMessage);

                return Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = errorMessage
                        }
                    }
                });

            }

            // Update POs
            var updatePO = inputObject.Value<string>("__updatePO");
            var updateSL = inputObject.Value<string>("__updateSL");
            // Only a flag equal to exactly Y triggers the update; any other value, or a missing
            // flag, skips it.
            if (updatePO == "Y" || updateSL == "Y")
            {
              // Values come from the saved record rather than the input, and each numeric field is
              // parsed from its text form. Complied is read with ?., so a null value is passed on
              // as null.
              var apco = int.Parse(affectedRecord["APCo"].ToString());
              var vendor = int.Parse(affectedRecord["Vendor"].ToString());
              var compCode = affectedRecord["CompCode"].ToString();
              var vendorGroup = int.Parse(affectedRecord["VendorGroup"].ToString());

              var verify = affectedRecord["Verify"].ToString();
              var expDate = affectedRecord["ExpDate"].ToString();
              var comply = affectedRecord["Complied"]?.ToString();

              // Called with the Change operation and the raw flags, inside the same transaction as
              // the form save.
              var spResults = StoredProcedures.vspAPAddComplianceToPOSL(
                  apco, vendorGroup, vendor, compCode,
                  verify,
                  expDate,
                  comply,
                  AddComplianceToPOSLEnum.Change.ToString(),
                  updatePO, updateSL,
                  transaction);
              var slRetCd = spResults.Result;
              var slMessage = spResults.Message;

              // A nonzero return code ends the action as a bad request carrying the procedure's
              // message.
              if (slRetCd != 0) { return BadRequest().WithError(slMessage); }
            }


            var returnData = new VendorComplianceSuccess() { Success = true };
            // The KeyID is taken from the saved record and parsed as int before being widened to
            // the long parameter.
            var cacheChanges = GetCacheChanges(int.Parse(affectedRecord["KeyID"].ToString()), "update", transaction);

            return Success(returnData, cacheChanges);
        }

        /// <summary>
        /// Resolves __key through VendorComplianceDataAccess and removes it from the input. A
        /// nonzero KeyID is returned with a null result; zero is paired with a not-found result for
        /// the caller to return.
        /// </summary>
        private (long keyId, FormResult<VendorComplianceSuccess, ActionErrorResponseV1> formResult) RetrieveKeyId(
            JObject entryObject,
            IDbTransaction transaction)
        {

            // If __key is absent, SelectToken returns null and the ToObject call throws.
            var complianceKey = entryObject.SelectToken("__key").ToObject<VendorComplianceKey>();
            var keyId = VendorComplianceDataAccess.GetVendorComplianceKeyId(
                complianceKey,
                transaction);

            entryObject.Remove("__key");

            if (keyId != 0)
            {
                return (keyId, null);
            }

            return (0, NotFound().WithError("No records for provided key found in Vista DB"));
        }


        /// <summary>
        /// Rereads the row through DataReader, which opens its own connection instead of using
        /// transaction. The row becomes one change under ap/2/data/vendor_compliances with key
        /// keyid/{keyId}; for example, KeyID 57 gives keyid/57. If the row is not found, a warning
        /// is logged and an empty dictionary is returned, so no cache change is sent.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId, string operation,
            IDbTransaction transaction)
        {
            var writerProcessor = new DataReader(SystemConfig, Logger, null);
            var vendorComplianceObject = writerProcessor.GetViewpointObject(keyId);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if (vendorComplianceObject == null)
            {
                Logger.Warn($"Could not find vendor entry record for KeyId:{keyId}");
            }
            else
            {
                cacheChanges.Add("ap/2/data/vendor_compliances"
                    , new List<CacheChange>(1)
                    {
                        new CacheChange()
                        {
                            Data = vendorComplianceObject,
                            Key = $"keyid/{keyId}",
                            Operation = operation
                        }
                    });
            }

            return cacheChanges;
        }
    }
}
