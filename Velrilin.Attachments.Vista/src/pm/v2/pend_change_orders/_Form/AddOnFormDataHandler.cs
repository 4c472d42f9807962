/*
 * Writes the add-on rows of one pending change order line inside a transaction supplied by the
 * caller. SaveChildren loads one add-on form and passes it to SaveChild for each add-on in the
 * request. SaveChild looks up an existing row by natural key and either loads it or adds a new
 * one. It then overlays the request values, clears fields that do not fit the Basis, validates and
 * saves. When the line's __RemoveDefaultedAddOns is "Y", the line's key and the submitted add-on
 * numbers then go to PcoLineAddOnData.RemoveAddOns.
 */
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.Exceptions;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form
{
    public class AddOnFormDataHandler
    {
        /// <summary>
        /// Checks only the Basis of each add-on, as built in SaveChild, before the form is saved.
        /// </summary>
        private readonly IValidation _addOnValidation;

        public AddOnFormDataHandler()
        {
            _addOnValidation = new AddOnValidation();
        }

        /// <summary>
        /// Add-ons are saved before the removal step, and both steps read the same addOns list. The
        /// flag must be exactly "Y"; any other value, or no flag, skips removal.
        /// </summary>
        internal void SaveChildren(JToken addOns, JToken lineObj, IDbTransaction transaction)
        {
            if (addOns != null)
            {
                // One form instance serves every add-on, and each SaveChild call starts with Add
                // or Load on it before setting values.
                var addOnForm = CreateAddOnForm(transaction);

                foreach (JToken addon in addOns)
                {
                    SaveChild(addOnForm, addon, transaction);
                }
            }

            if (lineObj["__RemoveDefaultedAddOns"] != null && lineObj["__RemoveDefaultedAddOns"].Value<string>().Equals("Y"))
            {
                // This also runs when addOns is null, and then passes an empty add-on list.
                RemoveDefaultedAddOns(addOns, lineObj, transaction);
            }
        }

        public void SaveChild(Form addOnForm, JToken addOn, IDbTransaction transaction)
        {
            // Zero means no row exists yet for this natural key, so a new record is added;
            // otherwise the existing row is loaded and updated.
            long keyID = GetKeyIdFromAddOnsCreatedByTrigger(addOn, transaction);
            if (keyID == 0)
            {
                addOnForm.Add(transaction);
                // Only on insert are the six key properties activated and filled from the request;
                // PCOItem is then set again as an integer read from the add-on.
                addOnForm.ActivateFormProperties("PMCo", "Project", "PCOType", "PCO", "PCOItem", "AddOn");
                FormNaturalKey.SetNaturalKeyProperties(addOnForm, addOn, transaction);
                addOnForm.SetProperty("PCOItem", addOn["PCOItem"].Value<int>(), transaction);
            }
            else
            {
                addOnForm.Load(keyID, transaction);
            }

            // Request values are applied after the key setup and custom fields after those, so a
            // custom field with the same name as a standard one is set last.
            addOnForm.SetFormPropertiesAndActivateFromJToken(addOn, transaction);

            var customFields = addOn["__custom_fields"];
            if (customFields is JObject)
                addOnForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // Defaults run after all request values are in place, because which fields get cleared
            // depends on the final Basis.
            SetDefaultValues(addOnForm, transaction);

            _addOnValidation.Validate(new AddOnValidationObject
            {
                Basis = addOnForm.GetProperty("Basis").Value
            });

            var (addOnSaved, addOnReturnValues, addOnValResult) = addOnForm.Save(transaction);
            // A rejected save becomes an ActionErrorException built from the form's validation
            // results, which also stops the loop in SaveChildren before any later add-on.
            if (!addOnSaved)
                throw new ActionErrorException(addOnValResult.ConvertToActionErrorResponse());
        }

        /// <summary>
        /// For example, Basis "A" keeps AddOnAmount and nulls AddOnPercent and BasisCostType, while
        /// "C" keeps BasisCostType and nulls both the amount and the percent. Any other Basis
        /// leaves all three unchanged.
        /// </summary>
        private static void SetDefaultValues(Form addOnForm, IDbTransaction transaction)
        {
            // Clear out values that shouldn't be set based on values set in related properties.
            // This must be done here and not in the validation due to defaults provided for
            // properties in the upsert process.
            if (addOnForm.GetProperty("Basis").Value.ToString() == "P")
            {
                addOnForm.SetProperty("AddOnAmount", null, transaction);
                addOnForm.SetProperty("BasisCostType", null, transaction);
            }
            else if (addOnForm.GetProperty("Basis").Value.ToString() == "A")
            {
                addOnForm.SetProperty("AddOnPercent", null, transaction);
                addOnForm.SetProperty("BasisCostType", null, transaction);
            }
            else if (addOnForm.GetProperty("Basis").Value.ToString() == "C")
            {
                addOnForm.SetProperty("AddOnAmount", null, transaction);
                addOnForm.SetProperty("AddOnPercent", null, transaction);
            }

            // Whatever the Basis, the property numbered 356 is given the add-on's Project value.
            addOnForm.SetProperty(356, addOnForm.GetProperty("Project").Value, transaction);
        }

        /// <summary>
        /// Collects the AddOn number of every submitted add-on and passes that list, with the
        /// line's natural key, to PcoLineAddOnData.RemoveAddOns.
        /// </summary>
        private void RemoveDefaultedAddOns(JToken addOns, JToken lineObj, IDbTransaction transaction)
        {
            List<int> itemAddOns = new List<int>();

            if (addOns != null)
            {
                foreach (JToken addOn in addOns)
                {
                    itemAddOns.Add(addOn["AddOn"].Value<int>());
                }
            }

            PcoLineAddOnData.RemoveAddOns(
                new PcoLineAddOnNaturalKey
                {
                    PMCo = lineObj["PMCo"].Value<int>(),
                    Project = lineObj["Project"].Value<string>(),
                    PCOType = lineObj["PCOType"].Value<string>(),
                    PCO = lineObj["PCO"].Value<string>(),
                    PCOItem = lineObj["PCOItem"].Value<string>()
                }, 
                itemAddOns, 
                transaction);
        }

        /// <summary>
        /// The lookup uses all six natural key values taken from the add-on itself. PCOItem is read
        /// as a string here but as an int in SaveChild.
        /// </summary>
        private long GetKeyIdFromAddOnsCreatedByTrigger(JToken addon, IDbTransaction transaction) {
            var addOnsCreatedByTrigger = PcoLineAddOnData.GetAddOnByNaturalKey(
                    new PcoLineAddOnNaturalKey
                    {
                        PMCo = addon["PMCo"].Value<int>(),
                        Project = addon["Project"].Value<string>(),
                        PCOType = addon["PCOType"].Value<string>(),
                        PCO = addon["PCO"].Value<string>(),
                        PCOItem = addon["PCOItem"].Value<string>(),
                        AddOn = addon["AddOn"].Value<int>()
                    },
                    transaction);

            // No add-on found gives zero, which means insert.
            return addOnsCreatedByTrigger?["KeyID"]?.Value<long>() ?? 0;
        }

        /// <summary>
        /// Loads the PMCo form named PMPCOSItemsAddons through FormFactory and passes "PMCo" as its
        /// extra argument.
        /// </summary>
        private Form CreateAddOnForm(IDbTransaction transaction)
        {
            var addOnForm = FormFactory.LoadForm<Form>(
                "PMPCOSItemsAddons",
                transaction,
                "PMCo");

            return addOnForm;
        }
    }
}
