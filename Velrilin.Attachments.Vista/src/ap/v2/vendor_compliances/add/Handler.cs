/*
 * Adds one vendor compliance record through the APVendComp form inside the caller's transaction
 * and reports its key. HandleQueuedActionAsync fills a new form row from the input JSON and its
 * __custom_fields object, then saves it. It can then push the compliance to purchase orders and
 * subcontracts through a stored procedure, and builds the key from the saved record.
 * GetCacheChanges rereads the record by KeyID so the success result carries an upsert for the
 * vendor_compliances cache. Any exception along the way becomes an "Unexpected Error" failure
 * carrying the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Microsoft.VisualBasic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances.add
{
    public class Handler : FormBasedActionHandler<_Models.VendorComplianceKey>
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(System.Data.IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("APVendComp", transaction, "APCo");
        }

        protected override async Task<FormResult<VendorComplianceKey, ActionErrorResponseV1>> HandleQueuedActionAsync(
            Form form,
            System.Data.IDbTransaction transaction,
            JObject inputObject)
        {
            try
            {
                // A missing or non-numeric APCo throws here and ends in the catch block below as
                // an Unexpected Error.
                var company = inputObject["APCo"].Value<int>();
                var aggregatedFields = inputObject["__custom_fields"];
                // Complied is kept as a string because it is used twice: as a form default and as
                // a stored procedure argument, where it may be null.
                var complied = inputObject.Value<string>("Complied");

                // Starts a new row for the company; the property calls below apply to that row, so
                // Add must come first.
                form.Add(transaction, company);
                // These four key columns are activated whether or not the input carries them.
                form.ActivateFormProperties(new[] { "APCo", "Vendor", "VendorGroup", "CompCode" });
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                // Only a JSON object is applied; a missing key, a null or an array under
                // __custom_fields is ignored. Custom fields are applied after the standard ones.
                if (aggregatedFields is JObject)
                    form.SetFormPropertiesAndActivateFromJToken(aggregatedFields, transaction);
                    
                // Verify goes through ApplyDefaultValueIfNotSet with "Y"; Complied goes through it
                // only when the input held a non-null value.
                form.ApplyDefaultValueIfNotSet("Verify", "Y", transaction);
                if (complied != null)
                    form.ApplyDefaultValueIfNotSet("Complied", complied, transaction);

                var saveResult = form.Save(transaction);

                // Item1 is the save status, Item2 the saved rows and Item3 the errors, which are
                // converted for the failure response.
                if (false == saveResult.Item1)
                    return Failed(saveResult.Item3.ConvertToActionErrorResponse());

                // Exactly one row is expected: none is handled below, while more than one makes
                // SingleOrDefault throw and lands in the catch block.
                var record = saveResult.Item2.SingleOrDefault();

                if (record == null)
                {
                    Logger.Error("Vendor compliances save status was true, but was not found in the saved record set.");
                    return Failed(new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError() { Text = "Vendor compliances save status was true, but was not found in the saved record set." }
                        }
                    });
                }

                var updatePO = inputObject.Value<string>("__updatePO");
                var updateSL = inputObject.Value<string>("__updateSL");

                // Either flag set to "Y" runs the propagation, and both flags are passed on so the
                // procedure sees which targets were asked for.
                if (updatePO == "Y" || updateSL == "Y")
                {
                    var app = inputObject.Value<int>("APCo");
                    var apvendor = inputObject.Value<int>("Vendor");
                    var apCompCode = inputObject.Value<string>("CompCode");
                    // Company, vendor and code come from the input, but vendor group, Verify and
                    // ExpDate come from the saved record, so values filled in during the save are
                    // what get propagated.
                    var apVendorGroup = int.Parse(record["VendorGroup"].ToString());
                    var complyVerify = record["Verify"].ToString();
                    var complyDate = record["ExpDate"].ToString();

                    var (errorStatus, errorText) = StoredProcedures.vspAPAddComplianceToPOSL(app, apVendorGroup, apvendor, apCompCode, complyVerify, complyDate, complied, AddComplianceToPOSLEnum.Add.ToString(), updatePO, updateSL, transaction);

                    // A nonzero status returns a bad request with the procedure's text, even
                    // though the form save has already succeeded in this transaction.
                    if (errorStatus != 0)
                        return BadRequest().WithError(errorText);
                }

                // Every key field is parsed from the saved record's string form; a null or
                // non-numeric value throws and is reported as an Unexpected Error.
                var vendorComplianceKey = new _Models.VendorComplianceKey()
                {
                    KeyID = long.Parse(record["KeyID"].ToString()),
                    APCo = int.Parse(record["APCo"].ToString()),
                    VendorGroup = int.Parse(record["VendorGroup"].ToString()),
                    Vendor = int.Parse(record["Vendor"].ToString()),
                    CompCode = record["CompCode"].ToString()
                };

                var cacheChanges = GetCacheChanges(long.Parse(record["KeyID"].ToString()), "upsert", transaction);

                return Success(vendorComplianceKey, cacheChanges);
            }
            catch (Exception e)
            {
                return Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                        {
                            new ActionError() { Text = e.Message }
                        }
                });
            }
        }

        /// <summary>
        /// Returns an empty dictionary, with a warning, when the record cannot be reread. Otherwise
        /// it returns one upsert entry under "ap/2/data/vendor_compliances", keyed "keyid/" plus
        /// the id, e.g. "keyid/42".
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId, string operation, System.Data.IDbTransaction transaction)
        {
            var dataReader = new DataReader(SystemConfig, Logger, config: null);
            var vendorCompliance = dataReader.GetViewpointObject(keyId);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if (vendorCompliance == null)
            {
                Logger.Warn($"Could not find vendor entry record for KeyId:{keyId}");
            }
            else
            {
                cacheChanges.Add("ap/2/data/vendor_compliances", new List<CacheChange>
                        {
                            new CacheChange
                            {
                                Data = vendorCompliance,
                                Key = "keyid/" + keyId,
                                Operation = operation
                            }
                        });
            }

            return cacheChanges;
        }

    }
}
