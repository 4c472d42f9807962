/*
 * Prepares an EMFuelPosting form before a fuel batch entry is added. BeforeBatchEntryAction
 * activates the fields it needs and fixes the source and transaction types. It copies defaults
 * from numbered form properties into unset fields, then validates the equipment and derives total
 * cost and meter differences. It rejects the entry when property 600 reads "N", zero-fills the
 * remaining numeric fields, and finally hands over to the base class.
 */
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.em.v2.fuel_batch_entries.@add
{
    internal class EmFuelBatchEntriesAddHandler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// These strings line up with the other handlers: EMBF and EMFuel are the upsert handler's
        /// TableName and Source, and the form name and cache path match the change handler.
        /// </summary>
        public EmFuelBatchEntriesAddHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "EMBF", "em/2/data/fuel_batch_entries", "EMFuelPosting", "EMFuel")
        { }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form,
            IDbTransaction transaction)
        {
            form.ActivateFormProperties(new[] { "GLTransAcct", "GLOffsetAcct", "EMCostType", "ActualDate", "CostCode",
                "MatlGroup", "Material", "UM", "TaxGroup", "UnitPrice", "PerECM", "OffsetGLCo",
                "ReplacedHourReading", "PreviousHourMeter", "PreviousTotalHourMeter", "ReplacedOdoReading",
                "PreviousOdometer", "PreviousTotalOdometer" });
            form.SetFormPropertyAndActivate("Source", "EMFuel", transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            form.SetFormPropertyAndActivate("EMTransType", "Fuel", transaction);
            // A null numbered property leaves its target field as it was, and no default is
            // applied from it.
            var emGroup = form.GetProperty(800).Value;
            if (emGroup != null)
                form.ApplyDefaultValueIfNotSet("EMGroup", emGroup, transaction);
            var taxRate = form.GetProperty(815).Value;
            if (taxRate != null)
                form.ApplyDefaultValueIfNotSet("TaxGroup", taxRate, transaction);
            var inCo = form.GetProperty(855).Value;
            if (inCo != null)
                form.ApplyDefaultValueIfNotSet("INCo", inCo, transaction);
            var glCo = form.GetProperty(805).Value;
            if (glCo != null)
                form.ApplyDefaultValueIfNotSet("GLCo", glCo, transaction);
            var matlGroup = form.GetProperty(810).Value;
            if (matlGroup != null)
                form.ApplyDefaultValueIfNotSet("MatlGroup", matlGroup, transaction);
            ValidateEquipmentAndSetCalculatedValues(inputJObject, form, transaction);
            
            // On "N" the method returns a failed result with an error sourced to Equipment, which
            // skips the zero defaults and the base call.
            if (form.GetProperty(600).Value.ToString() == "N")
            {
                return Task.FromResult(
                    new BaseEventReturn {
                        Success = false, 
                        Errors = 
                            new System.Collections.Generic.List<ActionError>() { 
                                new ActionError() { 
                                    Source = new System.Collections.Generic.List<string>() { "Equipment" }, 
                                    Text = "Equipment does not use fuel.  (FuelType in Equip Master = 'N')" } } });
            }
            
            // These zero defaults run after the calculations, so a TotalCost, MeterMiles or
            // MeterHrs written there is not overwritten by a zero.
            form.ApplyDefaultValueIfNotSet("Units", 0, transaction);
            form.ApplyDefaultValueIfNotSet("Dollars", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TotalCost", 0, transaction);
            form.ApplyDefaultValueIfNotSet("CurrentHourMeter", 0, transaction);
            form.ApplyDefaultValueIfNotSet("CurrentTotalHourMeter", 0, transaction);
            form.ApplyDefaultValueIfNotSet("CurrentOdometer", 0, transaction);
            form.ApplyDefaultValueIfNotSet("CurrentTotalOdometer", 0, transaction);
            form.ApplyDefaultValueIfNotSet("MeterMiles", 0, transaction);
            form.ApplyDefaultValueIfNotSet("MeterHrs", 0, transaction);
            return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
        }

        /// <summary>
        /// Total cost needs both units and unit price, each taken from the input or else the form.
        /// The meter differences use only readings from the input, compared against the values the
        /// form already holds.
        /// </summary>
        private void ValidateEquipmentAndSetCalculatedValues(JObject inputJObject, Form form,
            IDbTransaction transaction)
        {
            form.ValidateProperty("Equipment");
            var unitsNullable = GetNullableFloatPropertyValueFromInputOrForm(inputJObject, form, "Units");
            var unitPriceNullable = GetNullableFloatPropertyValueFromInputOrForm(inputJObject, form, "UnitPrice");

            if (unitsNullable != null && unitPriceNullable != null)
            {
                // For 12.5 units at 3.2 per unit, total cost becomes 40.
                var costAmount = CalculateCostAmount(unitsNullable.Value, unitPriceNullable.Value);
                form.SetFormPropertyAndActivate(150, costAmount, transaction); //Total Cost (150)
            }

            //Update MeterMiles
            var currentOdo = form.GetProperty(200)?.Value ?? 0.0;

            // A missing property or value at 200 counts as 0.0. The difference is written only
            // when the input carries CurrentOdometer; for example, 10500 against a stored 10250
            // gives MeterMiles 250.
            var newOdoVal = inputJObject["CurrentOdometer"]?.Value<float>();
            if (newOdoVal.HasValue)
            {
                var meterMiles = CalculateDiff(newOdoVal.Value, float.Parse(currentOdo.ToString()));
                form.SetFormPropertyAndActivate(220, meterMiles, transaction); //MeterMiles (220)
            }
            //Update MeterHrs
            var currentHourMeter = form.GetProperty(205)?.Value ?? 0.0;
            // Hours follow the same pattern: an input of 1520 against a stored 1500 gives MeterHrs
            // 20, and when the input has no CurrentHourMeter, MeterHrs is not touched here.
            var newHourVal = inputJObject["CurrentHourMeter"]?.Value<float>();
            if (newHourVal.HasValue)
            {
                var meterHrs = CalculateDiff(newHourVal.Value, float.Parse(currentHourMeter.ToString()));
                form.SetFormPropertyAndActivate(230, meterHrs, transaction); //MeterHrs (230)
            }
        }

        /// <summary>
        /// A value in the input wins even when the form also has one. The form value is parsed only
        /// when the input lacks the property, and a null or unparseable form value yields null.
        /// </summary>
        private float? GetNullableFloatPropertyValueFromInputOrForm(JObject inputJObject, Form form, string propertyName)
        {
            var value = inputJObject[propertyName]?.Value<float>();
            if (value == null)
            {
                value = TryParseFloat(form.GetProperty(propertyName).Value?.ToString());
            }

            return value;
        }

        // Helper method to parse string to float
        private float? TryParseFloat(string value)
        {
            // float.TryParse without a culture argument uses the current culture's number format,
            // and it returns false rather than throwing for null or empty strings.
            if (float.TryParse(value, out var result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// There is no clamping, so a new reading below the stored one gives a negative difference.
        /// </summary>
        private float CalculateDiff(float newValue, float oldValue)
        {
            return (newValue - oldValue);
        }

        private float CalculateCostAmount(float units, float unitPrice)
        {
            return units * unitPrice;
        }
    }
} 
