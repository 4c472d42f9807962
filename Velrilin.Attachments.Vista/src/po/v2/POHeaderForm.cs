/*
 * Builds a pending purchase-order header on a form loaded from "POPendingPurchaseOrder". Add seeds
 * the form for the given POCo, then applies custom fields, ship address and finally the input
 * object. It then fills the PO number, vendor group and dates where needed, validates the vendor
 * and saves, all inside the caller's transaction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;

namespace Velrilin.Attachments.Vista.po.v2
{
    public class POHeaderForm : Form
    {
        /// <summary>
        /// Runs the bspPOHDNextPO validation procedure against the active record; Add calls it only
        /// when no PO number was supplied.
        /// </summary>
        public void GetNextPONumber(IDbTransaction transaction)
        {
            var nextPoProc = new ValidationProcedure("bspPOHDNextPO", "-1, -5", transaction);
            nextPoProc.ExecuteValidation(ActiveRecord);
        }
        
        /// <summary>
        /// Loads the form definition within the caller's transaction, with "POCo" passed as its key
        /// name.
        /// </summary>
        public static POHeaderForm CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<POHeaderForm>("POPendingPurchaseOrder", transaction, "POCo");
        }

        public (bool success, IEnumerable<IDictionary<string, Object>> dataObjects, IEnumerable<ValidationResult> validationResults) Add(JObject inputObject, IDbTransaction transaction)
        {
            // Both special keys are optional; anything other than a JObject is ignored below.
            var customFields = inputObject["__custom_fields"];
            var shipAddress = inputObject["__ShipAddress"];

            // POCo must be present and convertible to int, because the base Add needs the company
            // before any other property is set.
            var poCompany = inputObject["POCo"].Value<int>();
            base.Add(transaction, poCompany);

            // Read right after the base Add, before input is applied, so the value comes from the
            // company seeding rather than from the caller.
            var vendorGroup = GetProperty(190).GetValue<int>();
            ActivateFormProperties(new List<string>() { "PO" });

            // The address properties are activated only when no __ShipAddress block was sent.
            if (shipAddress == null)
            {
                ActivateFormProperties(new List<string>() { "ShipLoc", "Address", "City", "State", "Zip",
                    "Country", "Address2", "ShipIns", "Attention", "PayAddressSeq", "POAddressSeq" });
            }

            // Send custom_fields to the form
            if (customFields is JObject)
            {
                // The input object is applied after custom fields and ship address, so its values
                // are set last.
                this.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // Send shipAddress to the form
            if (shipAddress is JObject)
            {
                this.SetFormPropertiesAndActivateFromJToken(shipAddress, transaction);
            }

            // Send inputObject to the form
            this.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            if (GetProperty("PO").Value == null)
            {
                GetNextPONumber(transaction);
            }      

            // Set after all input is applied, so it overrides any VendorGroup the caller sent.
            this.SetFormPropertyAndActivate("VendorGroup", vendorGroup, transaction);
            
            if (GetProperty("OrderDate").Value == null)
            {
                // Today's date as a short-date string, whose format follows the current culture.
                this.SetFormPropertyAndActivate("OrderDate", DateTime.Now.ToShortDateString(), transaction);
            }

            if (GetProperty("ExpDate").Value == null)
            {
                this.SetFormPropertyAndActivate("ExpDate", DateTime.Now.ToShortDateString(), transaction);
            }

            ValidateProperty("Vendor");

            // Both values are captured before Save and returned as defaults only when the save
            // succeeds.
            var shipLocTax = GetProperty(81).Value?.ToString();
            var vendorTax = GetProperty(18).Value?.ToString();

            var saveResult = Save(transaction);

            if (saveResult.Item1)
            {
                // Added to the first returned data object only.
                saveResult.Item2.First().Add("defaultShipLocTaxCode", shipLocTax);
                saveResult.Item2.First().Add("defaultVendorTaxCode", vendorTax);
            }

            return saveResult;
        }
    }
}
