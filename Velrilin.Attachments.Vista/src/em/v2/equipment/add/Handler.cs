/*
 * Creates a new equipment record through the form layer inside the caller's transaction and
 * returns its identifiers. HandleQueuedActionAsync starts a form for the input EMCo and fills the
 * group fields from the company group configuration. It then copies the input and its custom
 * field, meter and ownership sections onto the form, runs the inherited rule steps, fills
 * remaining defaults and saves. A failed save becomes a Failed result built from the validation
 * results. A successful save returns the new KeyID together with the cache changes for that KeyID.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.equipment.add
{
    /// <summary>
    /// Handles the add action; the rule, aggregation, configuration and result helpers it calls are
    /// inherited from EquipmentActionHandlerBase.
    /// </summary>
    public class Handler : EquipmentActionHandlerBase<EquipmentAddActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Order matters here: group values are set before the input is copied, aggregations and
        /// rules run once the flat input is on the form, and ApplyDefaultValues runs last so it
        /// acts on whatever the earlier steps left.
        /// </summary>
        protected override async Task<FormResult<EquipmentAddActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            //Get the ID off the input entry
            var equipmentCompanyNumber = inputObject.Value<int>("EMCo");
            // The input code is read up front because it is used twice: it is stored into
            // OriginalEquipmentCode and echoed back in the response.
            var originalEquipmentCode = inputObject.Value<string>("Equipment");
            form.Add(transaction, equipmentCompanyNumber);

            //Activate the group fields
            form.ActivateFormProperties(new[] { "PhaseGrp", "CustGroup", "VendorGroup" });

            // retrieve default values from relevant HQCo record
            var hqCoConfig = GetCompanyGroupConfiguration(equipmentCompanyNumber, transaction.Connection, transaction);
            // apply them to the proper form properties and activate
            form.SetFormPropertyAndActivate("EMGroup", hqCoConfig.EMGroup, transaction);
            form.SetFormPropertyAndActivate("MatlGroup", hqCoConfig.MatlGroup, transaction);
            form.SetFormPropertyAndActivate("ShopGroup", hqCoConfig.ShopGroup, transaction);
            
            // save the original Equipment Code
            form.SetFormPropertyAndActivate("OriginalEquipmentCode", originalEquipmentCode, transaction);

            //Set the values of the inputEntry onto the form
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // Each aggregation copies one named section of the input onto the form, separately
            // from the flat copy of inputObject above.
            SetFormAggregation(form, inputObject, "__custom_fields", transaction);
            SetFormAggregation(form, inputObject, "Meters", transaction);
            SetFormAggregation(form, inputObject, "Ownership", transaction);

            // The three rule steps run after all input sections are on the form, in the order
            // components, equipments, ownership.
            ApplyComponentsRules(form, transaction);
            ApplyEquipmentsRules(form, transaction);
            ApplyOwnershipRules(form, transaction);

            // Every field set here uses the same transaction as the rest of the form, so defaults
            // are part of the same save.
            ApplyDefaultValues(form, transaction);

            //Save off the form
            var (saveResultStatus, saveResultRecords, saveResultValidationResults) = form.Save(transaction);
            // Validation failures from the save are turned into an ActionErrorResponseV1 and
            // returned without building a success payload.
            if (!saveResultStatus)
            {
                return Failed(saveResultValidationResults.ConvertToActionErrorResponse());
            }

            // SingleOrDefault expects at most one saved record: none leads to the error branch
            // below, and more than one throws.
            var savedData = saveResultRecords.SingleOrDefault();
            if (savedData == null)
            {
                // A successful save with no record is logged and returned as a failure with Code
                // "Unexpected Error" and the same text.
                Logger.Error("Location Transfer save status was true, but was not found in the saved record set.");
                return Failed(new ActionErrorResponseV1 
                { Code = "Unexpected Error", 
                    Errors = new List<ActionError>() { 
                                    new ActionError 
                                        {
                                            Text = "Location Transfer save status was true, but was not found in the saved record set."
                                        }
                                    }  
                            });
            }

            // Equipment echoes the input code rather than a value read back from the saved row.
            // KeyID is parsed from the saved value's text, so a stored 1234 becomes the int 1234,
            // and non-integer text makes int.Parse throw.
            var responseData = new EquipmentAddActionSuccess
            {
                Equipment = originalEquipmentCode,
                EMCo = equipmentCompanyNumber,
                KeyID = int.Parse(savedData["KeyID"].ToString())
            };

            // Cache changes are looked up by the newly saved KeyID, so they can only be built
            // after the save succeeds.
            var cacheChanges = GetCacheChanges(responseData.KeyID);

            return Success(responseData, cacheChanges);
        }


        /// <summary>
        /// Each call supplies a fallback for one field. Numeric fields get zero, as decimal 0.0M
        /// for amounts, capacities and readings or int 0 for NoAxles and ExpLife. The rest get the
        /// single-letter codes exactly as written.
        /// </summary>
        private void ApplyDefaultValues(Form form, IDbTransaction transaction)
        {
            form.ApplyDefaultValueIfNotSet("Type", "E", transaction);
            form.ApplyDefaultValueIfNotSet("Status", "A", transaction);
            form.ApplyDefaultValueIfNotSet("CrossReferenceUsage", "N", transaction);
            form.ApplyDefaultValueIfNotSet("PostCostToComp", "N", transaction);
            form.ApplyDefaultValueIfNotSet("FuelType", "N", transaction);
            form.ApplyDefaultValueIfNotSet("FuelCapacity", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("WeightCapacity", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("PurchasePrice", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("VolumeCapacity", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("GrossVehicleWeight", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("TareWeight", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("NoAxles", 0, transaction);
            form.ApplyDefaultValueIfNotSet("OwnershipStatus", "O", transaction);
            form.ApplyDefaultValueIfNotSet("ExpLife", 0, transaction);
            form.ApplyDefaultValueIfNotSet("ExpLifeTimeFrame", "Y", transaction);
            form.ApplyDefaultValueIfNotSet("ReplCost", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("CurrentAppraisal", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("SalePrice", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("Capitalized", "N", transaction);
            form.ApplyDefaultValueIfNotSet("OdoReading", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("ReplacedOdoReading", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("HourReading", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("ReplacedHourReading", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("FuelUsed", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("AttachPostRevenue", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CompUpdateHrs", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CompUpdateMiles", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CompUpdateFuel", "N", transaction);
            form.ApplyDefaultValueIfNotSet("LeasePayment", 0.0M, transaction);
            form.ApplyDefaultValueIfNotSet("LeaseResidualValue", 0.0M, transaction);
        }
    }

    /// <summary>
    /// Response payload for a successful add: EMCo and Equipment come from the input, and KeyID
    /// comes from the saved record.
    /// </summary>
    public class EquipmentAddActionSuccess
    {
        public int EMCo { get; set; }
        public int KeyID { get; set; }

        public string Equipment { get; set; }

    }
}
