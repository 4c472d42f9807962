/*
 * Adds a purchase order batch entry: before the header is saved it checks the batch, fills in
 * defaults (pay terms, status, vendor group, dates, source, transaction type, ship address) and
 * stores the header's vendor and ship-location tax codes in two fields. After the header is saved,
 * each element of the input's "LineItems" array becomes a record on one line form. The record
 * takes its keys from the saved header, gets defaults by line type, and gets a tax code, a tax
 * amount and a GL account. All lines go through a single Save call. Line tax defaulting reads the
 * two tax-code fields, so BeforeBatchEntryAction must have run on the same handler instance before
 * the lines are added. GetCacheChanges reads the entry back by key id and turns it into an upsert
 * cache change.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries._DataAccess;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ap.v2;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// Handler for the add action on purchase order batch entries. It holds per-request state in
    /// two fields, so one instance should serve one header and its lines.
    /// </summary>
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Header TaxCode, captured at the end of BeforeBatchEntryAction. It is the fallback line
        /// tax code for Expense, Equipment and EMWorkOrder lines, and for SM lines that meet every
        /// condition in SetDefaultTaxCodeTaxType.
        /// </summary>
        private string _vendorTaxcode;
        /// <summary>
        /// Header ShipLocTaxGroup value, or null when that property is absent. When it is non-empty
        /// it takes priority over the per-type tax code for every line type except Job and
        /// SMWorkOrder.
        /// </summary>
        private string _defaultShipLocTaxcode;

        /// <summary>
        /// Fixed identifiers "POHB", the endpoint path and "POEntry" are handed to the base class
        /// unchanged. No extra construction work is done here.
        /// </summary>
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
           : base(systemConfig, logger, organizationContext, "POHB", "po/2/data/po_batch_entries", "POEntry", null)
        {


        }

        /// <summary>
        /// Prepares the header form before it is saved. Every default applies only when the input
        /// JSON omits the key, except Source and BatchTransType, which are always overwritten. It
        /// returns Success = false on the first failing stage, and nothing after that stage runs.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.ActivateFormProperties(new[] { "CompGroup" });
            // IsValidBatch returns an error text, or an empty string when the batch is usable. Any
            // text stops the add before a single default is written.
            var results = IsValidBatch(transaction);
            if (!string.IsNullOrEmpty(results))
            {
                Logger.Error(results, null, null);
                return new BaseEventReturn() { Success = false, Errors = new List<ActionError>() { new ActionError { Text = results } } };
            }

            // Pay terms are looked up only when the caller did not supply them. An unknown vendor
            // produces an error tied to the Vendor field; otherwise any error comes from the
            // pay-terms procedure.
            if (inputJObject.SelectToken("PayTerms") == null)
            {
                var errors = new List<ActionError>();
                // The lookup reads VendorGroup and Vendor from the form. It runs before the
                // VendorGroup default further down, so it uses whatever VendorGroup value the
                // input already put on the form.
                var vendor = VendorData.GetVendorById(form.GetProperty("VendorGroup").GetIntValue(), form.GetProperty("Vendor").GetValue<string>(), transaction);
                if (vendor == null)
                    errors.Add(new ActionError() { Text = "Vendor not found.", Source = new List<string>() { "Vendor" } });
                else
                    SetDefaultPayTerms(form, vendor, errors, transaction);
                if (errors.Count > 0)
                {
                    // Only the first error text is logged, but every collected error is returned
                    // to the caller.
                    Logger.Error(errors.First().Text, null, null);
                    return new BaseEventReturn() { Success = false, Errors = errors };
                }
            }

            if (inputJObject.SelectToken("Status") == null)
            {
                // Status defaults to 0 for a new entry.
                form.SetFormPropertyAndActivate("Status", (object)0, transaction);

            }

            if (inputJObject.SelectToken("VendorGroup") == null)
            {
                // Copies the value held at the VendorGroup sequence into the named VendorGroup
                // field, so the field becomes active and is saved.
                form.SetFormPropertyAndActivate("VendorGroup", form.GetProperty((int)PurchaseOrderEntryBatch.VendorGroup).Value, transaction);
            }

            // OrderDate and ExpDate both fall back to today's date, which carries no time part.
            // Lines later use the header's ExpDate as their default ReqDate.
            if (inputJObject.SelectToken("OrderDate") == null)
            {
                form.SetFormPropertyAndActivate("OrderDate", DateTime.Today, transaction);
            }

            if (inputJObject.SelectToken("ExpDate") == null)
            {
                form.SetFormPropertyAndActivate("ExpDate", DateTime.Today, transaction);
            }

            // Source and BatchTransType are set unconditionally. "A" marks the entry as an add,
            // the same value each line receives.
            form.SetFormPropertyAndActivate("Source", "PO Entry", transaction);

            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            // Validation runs after the defaults above and before the address defaulting, which
            // reads the form's ship-location, location and job address properties.
            form.ValidateActiveRecord();

            // A supplied ShipAddress object is applied property by property onto the form. No
            // defaulting happens in that case, even for fields the object leaves out.
            if (inputJObject.SelectToken("ShipAddress") != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputJObject.SelectToken("ShipAddress"), transaction);
            }
            else
            {
                SetDefaultAddress(form, transaction);
            }

            // Both tax codes are read after validation and address defaulting, so the lines see
            // the header's final values. The null-conditional handles a form without a
            // ShipLocTaxGroup property.
            _vendorTaxcode = form.GetProperty((int)PurchaseOrderEntryBatch.TaxCode).GetValue<string>();
            _defaultShipLocTaxcode = form.GetProperty((int)PurchaseOrderEntryBatch.ShipLocTaxGroup)?.GetValue<string>();

            return new BaseEventReturn() { Success = true };
        }

        /// <summary>
        /// Chooses one address source in priority order. First the ship location, when ShipLoc is
        /// set. Next the location address, when both Loc and LocAddress are non-empty. Last the job
        /// address, when Job is set. If none applies, the address fields stay untouched.
        /// </summary>
        private void SetDefaultAddress(Form form, IDbTransaction transaction)
        {
            if (string.IsNullOrEmpty(form.GetProperty("ShipLoc").GetValue<string>()))
            {
                // A Loc with an empty LocAddress falls through to the job branch. For example, Loc
                // "WH1" with a blank LocAddress and Job "1001" gives the job address.
                if (string.IsNullOrEmpty(form.GetProperty("Loc").GetValue<string>()) || string.IsNullOrEmpty(form.GetProperty((int)PurchaseOrderEntryBatch.LocAddress).GetValue<string>()))
                {
                    if (!string.IsNullOrEmpty(form.GetProperty("Job").GetValue<string>()))
                    {
                        // The job branch copies address, country, city, state, zip and the address
                        // sequence into ShipAddressID. Each copy happens only when its source is
                        // non-blank.
                        SetValue("Address", (int)PurchaseOrderEntryBatch.JobAddress1);
                        SetValue("Country", (int)PurchaseOrderEntryBatch.JobAddressCountry);
                        SetValue("City", (int)PurchaseOrderEntryBatch.JobCity);
                        SetValue("State", (int)PurchaseOrderEntryBatch.JobState);
                        SetValue("Zip", (int)PurchaseOrderEntryBatch.JobZip);
                        SetValueBySeq((int)PurchaseOrderEntryBatch.ShipAddressID, (int)PurchaseOrderEntryBatch.JobAddressSeq);
                    }
                }
                else
                {
                    // Location branch: the same six copies, sourced from the location address
                    // properties.
                    SetValue("Address", (int)PurchaseOrderEntryBatch.LocAddress);
                    SetValue("Country", (int)PurchaseOrderEntryBatch.LocAddressCountry);
                    SetValue("City", (int)PurchaseOrderEntryBatch.LocAddressCity);
                    SetValue("State", (int)PurchaseOrderEntryBatch.LocAddressState);
                    SetValue("Zip", (int)PurchaseOrderEntryBatch.LocAddressZip);
                    SetValueBySeq((int)PurchaseOrderEntryBatch.ShipAddressID, (int)PurchaseOrderEntryBatch.LocAddressSeq);
                }
            }
            else
            {
                // Ship-location branch: taken whenever ShipLoc is non-empty, regardless of Loc or
                // Job.
                SetValue("Address", (int)PurchaseOrderEntryBatch.ShipLocAddress);
                SetValue("Country", (int)PurchaseOrderEntryBatch.ShipLocCountry);
                SetValue("City", (int)PurchaseOrderEntryBatch.ShipLocCity);
                SetValue("State", (int)PurchaseOrderEntryBatch.ShipLocState);
                SetValue("Zip", (int)PurchaseOrderEntryBatch.ShipLocZip);
                SetValueBySeq((int)PurchaseOrderEntryBatch.ShipAddressID, (int)PurchaseOrderEntryBatch.ShipLocAddressSeq);
            }

            // Copies a source property into a named field only when the source has non-whitespace
            // text. A blank source leaves any existing target value in place rather than clearing
            // it.
            void SetValue(string targetFieldName, int sourceFieldSeq)
            {
                if (!string.IsNullOrWhiteSpace(form.GetProperty(sourceFieldSeq).GetValue<string>()))
                {
                    form.SetFormPropertyAndActivate(targetFieldName, form.GetProperty(sourceFieldSeq).GetValue<string>(), transaction);
                }
            }

            // Same rule as SetValue, but the target is addressed by property sequence instead of
            // by name.
            void SetValueBySeq(int targetFieldSeq, int sourceFieldSeq)
            {
                if (!string.IsNullOrWhiteSpace(form.GetProperty(sourceFieldSeq).GetValue<string>()))
                {
                    form.SetFormPropertyAndActivate(targetFieldSeq, form.GetProperty(sourceFieldSeq).GetValue<string>(), transaction);
                }
            }
        }

        /// <summary>
        /// Asks vspPOVendorVal for the vendor's pay terms and writes them to PayTerms. A nonzero
        /// return code adds the procedure's message as an error on PayTerms, which makes the caller
        /// fail the add.
        /// </summary>
        private void SetDefaultPayTerms(Form form, JObject vendor, List<ActionError> errors, IDbTransaction transaction)
        {
            var co = form.GetProperty("Co").GetIntValue();
            var vendorGroup = form.GetProperty("VendorGroup").GetIntValue();
            var vendorId = form.GetProperty("Vendor").GetValue<string>();
            // ActiveYN and Type come from the vendor JSON returned by the lookup, not from the
            // form.
            var vendorActive = vendor.SelectToken("ActiveYN").Value<string>();
            var vendorType = vendor.SelectToken("Type").Value<string>();
            // The procedure receives today's date as the order date, formatted as "yyyy-MM-dd
            // HH:mm:ss" (time 00:00:00), not the form's OrderDate. The procedure's other outputs
            // (pay code, days due, discount rate) are not used here.
            var orderDate = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
            var (returnCode, returnMessage, payCode, payTerms, daysDue, discountRate) = StoredProcedures.vspPOVendorVal(co, vendorGroup, vendorId, vendorActive, vendorType, orderDate, transaction);

            if (returnCode != 0)
            {
                errors.Add(new ActionError() { Text = returnMessage, Source = new List<string>() { "PayTerms" } });
            }

            // PayTerms is written even when the procedure reports failure. In that case the
            // collected error still makes BeforeBatchEntryAction return Success = false.
            form.SetFormPropertyAndActivate("PayTerms", payTerms, transaction);
        }

        protected override async Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            // Lines are added only after the header has been saved. They take Co, BatchId,
            // BatchSeq and Mth from the saved header record. Without line items only the header
            // is saved.
            var lineItems = JArray.FromObject(inputJObject.SelectToken("LineItems") ?? new JArray());
            // A missing or empty LineItems array saves the header alone and succeeds.
            if (lineItems.Count == 0)
            {
                return new BaseEventReturn() { Success = true };
            }
            // On failure, the line validation results are converted into action errors for the
            // response. The saved line records are not used.
            var (lineSuccess, lineRecords, validationResults) = AddPurchaseOrderLineItems(lineItems, savedRecordSet, transaction);
            if (!lineSuccess)
            {
                return new BaseEventReturn() { Success = false, Errors = validationResults.ConvertToActionErrorResponse().Errors };
            }
            return new BaseEventReturn() { Success = true };
        }

        /// <summary>
        /// Builds every line on one reused form and saves them with one call. Per line, the order
        /// is: keys from the header, the caller's values, generic defaults, cost and tax-group
        /// defaults, type-specific defaults, tax defaults, then the lump-sum adjustment. Later
        /// steps depend on values that earlier steps set.
        /// </summary>
        private (bool Success, IEnumerable<IDictionary<string, object>> SavedRecordsSet, IEnumerable<ValidationResult> validationResults) AddPurchaseOrderLineItems(JArray lineItems, IDictionary<string, object> poHeader, IDbTransaction transaction)
        {
            // The form is loaded once for all lines. The dictionary links the Mth sequence to the
            // "Mth" name.
            var lineForm = FormFactory.LoadForm<PoLineItemForm>("POEntryItems", transaction, "Co", new Dictionary<int, string> { { (int)PurchaseOrderEntryBatchLine.Mth, "Mth" } });


            // POItem numbers follow array order starting at 1. The third element in LineItems gets
            // POItem 3, whatever the input says, unless the line JSON itself sets POItem later.
            int itemNumber = 1;
            foreach (JToken lineItem in lineItems)
            {
                // Add starts a new line record for the header's company. Each pass through the
                // loop adds one more record to the same form.
                lineForm.Add(transaction, int.Parse(poHeader["Co"].ToString()));
                lineForm.ActivateFormProperties(new[] { "PhaseGroup", "GLAcct", "UM", "TaxCode", "TaxType", "TaxGroup", "OrigECM", "OrigUnitCost", "PayCategory", "PayType" });
                // The key fields come from the saved header record, so they include values such as
                // BatchSeq that exist only after the header insert.
                lineForm.SetFormPropertyAndActivate("Co", poHeader["Co"], transaction);
                lineForm.SetFormPropertyAndActivate("BatchId", poHeader["BatchId"], transaction);
                lineForm.SetFormPropertyAndActivate("BatchSeq", poHeader["BatchSeq"], transaction);
                lineForm.SetFormPropertyAndActivate("Mth", poHeader["Mth"], transaction);
                lineForm.SetFormPropertyAndActivate("POItem", itemNumber, transaction);
                lineForm.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
                // Vendor, vendor group and order date are set by sequence without activation. They
                // feed defaulting and validation on the line.
                lineForm.SetProperty((int)PurchaseOrderEntryBatchLine.Vendor, poHeader["Vendor"], transaction);
                lineForm.SetProperty((int)PurchaseOrderEntryBatchLine.VendorGroup, poHeader["VendorGroup"], transaction);
                lineForm.SetProperty((int)PurchaseOrderEntryBatchLine.OrderDate, poHeader["OrderDate"], transaction);
                // The line's top-level properties are applied first, then the nested Amount, Tax
                // and __custom_fields objects. A key repeated inside a nested object replaces the
                // top-level value.
                lineForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);

                if (lineItem.SelectToken("Amount") != null)
                {
                    lineForm.SetFormPropertiesAndActivateFromJToken(lineItem.SelectToken("Amount"), transaction);
                }

                if (lineItem.SelectToken("Tax") != null)
                {
                    lineForm.SetFormPropertiesAndActivateFromJToken(lineItem.SelectToken("Tax"), transaction);
                }

                if (lineItem.SelectToken("__custom_fields") != null)
                {
                    lineForm.SetFormPropertiesAndActivateFromJToken(lineItem.SelectToken("__custom_fields"), transaction);
                }

                // Each of the defaults below applies only when the line JSON lacks the key. The
                // Amount defaults use dotted paths such as "Amount.OrigUnits".
                if (lineItem.SelectToken("VendorGroup") == null)
                {
                    lineForm.SetFormPropertyAndActivate("VendorGroup", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.VendorGroup).Value, transaction);
                }

                if (lineItem.SelectToken("RecvYN") == null)
                {
                    lineForm.SetFormPropertyAndActivate("RecvYN", "N", transaction);
                }

                // GLCo defaults to the value at the APCo sequence.
                if (lineItem.SelectToken("GLCo") == null)
                {
                    lineForm.SetFormPropertyAndActivate("GLCo", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.APCo).Value, transaction);
                }

                if (lineItem.SelectToken("Amount.OrigUnits") == null)
                {
                    lineForm.SetFormPropertyAndActivate("OrigUnits", 0.00M, transaction);
                }

                if (lineItem.SelectToken("Amount.OrigUnitCost") == null)
                {
                    lineForm.SetFormPropertyAndActivate("OrigUnitCost", 0.00M, transaction);
                }

                if (lineItem.SelectToken("Amount.OrigECM") == null)
                {
                    lineForm.SetFormPropertyAndActivate("OrigECM", "E", transaction);
                }

                // OrigCost = OrigUnits / ECM divisor × OrigUnitCost. For example, 2500 units at
                // ECM "M" (divisor 1000) and unit cost 40 give 2.5 × 40 = 100. At ECM "E" (divisor
                // 1), 3 units at 12.50 give 37.50.
                if (lineItem.SelectToken("Amount.OrigCost") == null)
                {
                    string origECM = lineForm.GetProperty("OrigECM").Value?.ToString();
                    decimal origCost = (decimal.Parse(lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.OrigUnits).Value.ToString()) / GetECMAsInteger(origECM)) * decimal.Parse(lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.OrigUnitCost).Value.ToString());
                    lineForm.SetFormPropertyAndActivate("OrigCost", origCost, transaction);
                }

                if (lineItem.SelectToken("MatlGroup") == null)
                {
                    lineForm.SetFormPropertyAndActivate("MatlGroup", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.ItemMaterialGroup).Value, transaction);
                }

                // ReqDate takes the header's ExpDate, but only when the saved header has that key
                // and it is not a database null.
                if (lineItem.SelectToken("ReqDate") == null && poHeader.TryGetValue("ExpDate", out var expDate) && !(expDate is DBNull))
                {
                    lineForm.SetFormPropertyAndActivate("ReqDate", expDate, transaction);
                }

                // Validation comes after the generic defaults, so the sequence-based properties
                // read below reflect them.
                lineForm.ValidateActiveRecord();

                // Sets TaxGroup only when there is no TaxCode. For a US tax type, an existing
                // TaxGroup is kept and VendorGroupTaxGroup is only a fallback. For any other or
                // missing tax type, VendorGroupTaxGroup is always used.
                if (lineForm.GetProperty("TaxType").Value != null && int.Parse(lineForm.GetProperty("TaxType").Value.ToString()) == (int)PurchaseOrderLineTaxType.UsTax)
                {
                    if (lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.TaxCode).Value == null)
                    {
                        lineForm.SetFormPropertyAndActivate("TaxGroup", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.TaxGroup).Value ?? lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.VendorGroupTaxGroup).Value, transaction);

                    }
                }
                else
                {
                    if (lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.TaxCode).Value == null)
                    {
                        lineForm.SetFormPropertyAndActivate("TaxGroup", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.VendorGroupTaxGroup).Value, transaction);
                    }
                }

                // ItemType is parsed by enum name or numeric string. If parsing fails, poItemType
                // keeps the enum's default value and the switch below runs only if that value
                // matches a case.
                Enum.TryParse(lineItem.SelectToken("ItemType").ToString(), out POLineType poItemType);

                switch (poItemType)
                {
                    case POLineType.Job:
                        // Job lines post to the job company. Job, Phase and CostType are validated
                        // in that order before their derived values are read.
                        var jobCo = int.Parse(lineForm.GetProperty("JCCo").Value.ToString());
                        lineForm.SetFormPropertyAndActivate("PostToCo", jobCo, transaction);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.Job);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.Phase);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.CostType);

                        // UM prefers the material's UM when it is set and non-null. Otherwise it
                        // uses the phase UM.
                        if (!lineForm.GetProperty("UM").IsSet)
                        {
                            var phaseUM = lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.PhaseUm);
                            var matlUM = lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.MatlUM);
                            lineForm.SetFormPropertyAndActivate("UM", matlUM.IsSet && matlUM.Value != null ? matlUM.Value : phaseUM.Value, transaction);
                        }

                        if (lineItem.SelectToken("GLAcct") == null)
                        {
                            // The cost type is passed as null when the CostType property is null.
                            // The GL account from the procedure's output becomes GLAcct.
                            var (returnCode, glAccount) = GetGlAccountForJob(jobCo, lineForm.GetProperty("Job").Value.ToString(), lineForm.PropValue<int>("PhaseGroup"), lineForm.PropValue<string>("Phase"), lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.CostType).Value != null ? lineForm.PropValue<int>("JCCType") : (int?)null, transaction);
                            lineForm.SetFormPropertyAndActivate("GLAcct", glAccount, transaction);
                        }
                        break;
                    case POLineType.Inventory:
                        // Inventory lines post to INCo and take the material UM. The GL lookup
                        // uses the header company, not INCo.
                        lineForm.SetFormPropertyAndActivate("PostToCo", lineForm.PropValue<int>("INCo"), transaction);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.INMaterial);

                        if (!lineForm.GetProperty("UM").IsSet)
                        {
                            lineForm.SetFormPropertyAndActivate("UM", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.MatlUM).Value, transaction);
                        }

                        if (lineItem.SelectToken("GLAcct") == null)
                        {
                            var (returnCode, glAccount) = GetGlAccountForInventory(int.Parse(poHeader["Co"].ToString()), lineForm.PropValue<string>("Loc"), lineForm.PropValue<int>("MatlGroup"), lineForm.PropValue<string>("Material"), transaction);
                            lineForm.SetFormPropertyAndActivate("GLAcct", glAccount, transaction);
                        }
                        break;
                    case POLineType.Expense:
                        // Expense lines post to GLCo, and validation of the GST tax group field is
                        // turned off for them.
                        lineForm.SetFormPropertyAndActivate("PostToCo", lineForm.PropValue<int>("GLCo"), transaction);
                        lineForm.DisableFormFieldValidation((int)PurchaseOrderEntryBatchLine.GSTTaxGroup);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.INMaterial);

                        if (!lineForm.GetProperty("UM").IsSet)
                        {
                            lineForm.SetFormPropertyAndActivate("UM", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.MatlUM).Value, transaction);
                        }

                        if (lineItem.SelectToken("GLAcct") == null)
                        {
                            // Expense GL defaulting is driven by the header's vendor and the
                            // line's material.
                            var (returnCode, glAccount) = GetGlAccountForExpense(int.Parse(poHeader["VendorGroup"].ToString()), poHeader["Vendor"].ToString(), lineForm.PropValue<int>("MatlGroup"), lineForm.PropValue<string>("Material"), transaction);
                            lineForm.SetFormPropertyAndActivate("GLAcct", glAccount, transaction);
                        }
                        break;
                    case POLineType.Equipment:
                    case POLineType.EMWorkOrder:
                        // Equipment and EM work order lines share this path. EMGroup is activated
                        // first because the GL lookup reads it.
                        lineForm.ActivateFormProperties(new[] { "EMGroup" });
                        lineForm.SetFormPropertyAndActivate("PostToCo", lineForm.PropValue<int>("EMCo"), transaction);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.Equipment);
                        lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.EMCostCode);
                        // The isSet flag from validating the cost type picks the UM source. If
                        // set, the equipment UM is used. If not, the material is validated and its
                        // UM is used instead.
                        var (isSet, eqEmCost) = lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.EMCostType);

                        if (!lineForm.GetProperty("UM").IsSet)
                        {
                            if (isSet)
                            {
                                lineForm.SetFormPropertyAndActivate("UM", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.EquipmentUM).Value, transaction);
                            }
                            else
                            {
                                lineForm.ValidateProperty((int)PurchaseOrderEntryBatchLine.INMaterial);
                                lineForm.SetFormPropertyAndActivate("UM", lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.MatlUM).Value, transaction);
                            }
                        }

                        if (lineItem.SelectToken("GLAcct") == null)
                        {
                            // The same null-cost-type rule as the job lookup applies. The account
                            // comes from the @gltransacct output.
                            var (returnCode, glAccount) = GetGlAccountForEquipment(lineForm.PropValue<int>("EMCo"), lineForm.PropValue<int>("EMGroup"), lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.EMCostType).Value != null ? lineForm.PropValue<int>("EMCType") : (int?)null, lineForm.PropValue<string>("CostCode"), lineForm.PropValue<string>("Equip"), transaction);
                            lineForm.SetFormPropertyAndActivate("GLAcct", glAccount, transaction);
                        }
                        break;
                    case POLineType.SMWorkOrder:
                        // SM work order lines get their defaults from a single call instead of the
                        // steps used by the other types.
                        lineForm.ApplySMLineItemTypeDefaulting(transaction);
                        break;
                }

                // Tax defaulting runs after the type-specific step because it reads job, inventory
                // and SM tax codes that the validations above fill in.
                SetDefaultTaxCodeTaxType(poItemType, lineForm, transaction);

                // OrigTax = TaxRate × OrigCost. A rate or cost that does not parse counts as 0.
                // For example, a rate of 0.0825 on an OrigCost of 100 gives 8.25.
                if (lineForm.GetProperty("TaxCode").IsSet)
                {
                    lineForm.ValidateProperty($"TaxCode");
                    lineForm.ActivateFormProperties(new[] { "TaxRate", "GSTRate" });
                    decimal.TryParse(lineForm.GetProperty("TaxRate").Value?.ToString(), out decimal taxRate);
                    decimal.TryParse(lineForm.GetProperty("OrigCost").Value?.ToString(), out decimal origCost);
                    lineForm.SetFormPropertyAndActivate("OrigTax", taxRate * origCost, transaction);
                }

                // For UM "LS", units and unit cost are zeroed and OrigECM is deactivated. OrigCost
                // and OrigTax were computed before this step and are left unchanged.
                if (lineForm.GetProperty("UM").Value?.ToString() == "LS")
                {
                    lineForm.SetFormPropertyAndActivate("OrigUnits", 0.00M, transaction);
                    lineForm.SetFormPropertyAndActivate("OrigUnitCost", 0.00M, transaction);
                    lineForm.DeactivateFormProperties(new[] { "OrigECM" });
                }

                itemNumber++;
            }


            // One Save call after the loop. Its result tuple (success, saved records, validation
            // results) is returned unchanged.
            return lineForm.Save(transaction, null);
        }

        /// <summary>
        /// Defaults TaxType and then TaxCode for one line. ApplyDefaultValueIfNotSet is used, so
        /// values the caller supplied are meant to win over these defaults.
        /// </summary>
        private void SetDefaultTaxCodeTaxType(POLineType poItemType, Form lineForm, IDbTransaction transaction)
        {
            // Validates first so that DefaultLoc, VendorAPTaxType and the per-type tax code
            // properties read below are current.
            lineForm.ValidateActiveRecord();

            var taxType = lineForm.PropValue<string>("TaxType");
            if (string.IsNullOrEmpty(taxType))
            {
                // Any DefaultLoc other than "US", including an empty one, gives the Canadian tax
                // type.
                if (lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.DefaultLoc) != "US")
                {
                    lineForm.ApplyDefaultValueIfNotSet("TaxType", (int)POCompaniesTaxType.CanadianTax, transaction);
                }
                else
                {
                    lineForm.ApplyDefaultValueIfNotSet("TaxType", (int)POCompaniesTaxType.UsTax, transaction);
                }
            }

            var taxAppliableType = lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.VendorAPTaxType);
            // A TaxCode default is considered only when the vendor's AP tax flag is empty or "Y".
            // SM work order lines always pass this check.
            if (string.IsNullOrEmpty(taxAppliableType) || taxAppliableType == "Y" || poItemType == POLineType.SMWorkOrder)
            {
                // The header's ship-location tax code wins whenever it is non-empty, except for
                // Job and SMWorkOrder lines. For example, an Expense line with ship-location code
                // "TX1" gets "TX1" rather than the vendor's code.
                if 
                    (poItemType != POLineType.Job 
                    && poItemType != POLineType.SMWorkOrder 
                    && !string.IsNullOrEmpty(_defaultShipLocTaxcode)
                )
                {
                    lineForm.ApplyDefaultValueIfNotSet("TaxCode", _defaultShipLocTaxcode, transaction);
                }
                else
                {
                    switch (poItemType)
                    {
                        case POLineType.Job:
                            // Job lines use the job's tax code and Inventory lines use the
                            // inventory tax code.
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.JobTaxCode), transaction);
                            break;
                        case POLineType.Inventory:
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.INTaxCode), transaction);
                            break;
                        case POLineType.Expense:
                        case POLineType.Equipment:
                        case POLineType.EMWorkOrder:
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", _vendorTaxcode, transaction);
                            break;
                        case POLineType.SMWorkOrder:
                            // An SM line whose cost type equals the Discount value (compared as a
                            // number string) takes the SM work order tax code.
                            if (lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.SMCostType) == ((int)PurchaseOrderSMCostType.Discount).ToString())
                            {
                                lineForm.ApplyDefaultValueIfNotSet("TaxCode", lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.SMWorkOrderTaxCode), transaction);
                            }
                            else
                            {
                                // Any other SM line takes the vendor tax code only when all of
                                // these hold: neither the vendor AP tax flag nor the PO tax flag
                                // is "N", an SM tax group exists, and an SM cost type exists.
                                if (lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.VendorAPTaxType) != "N" && lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.POTaxAPTaxFlag) != "N" && !string.IsNullOrEmpty(lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.SMTransTaxGroup)) && !string.IsNullOrEmpty(lineForm.PropValue<string>((int)PurchaseOrderEntryBatchLine.SMCostType)))
                                {
                                    lineForm.ApplyDefaultValueIfNotSet("TaxCode", _vendorTaxcode, transaction);
                                }
                            }
                            break;
                    }
                }

            }
            
            // If no TaxType ended up set, TaxType is explicitly written as null.
            if (!lineForm.GetProperty((int)PurchaseOrderEntryBatchLine.TaxType).IsSet)
            {
                lineForm.SetProperty("TaxType", null, transaction);
            }
        }

        /// <summary>
        /// Returns the divisor for the unit-cost basis used in OrigCost: "M" gives 1000, "C" gives
        /// 100, and any other value, including "E" and null, gives 1. The divisor is never 0.
        /// </summary>
        private int GetECMAsInteger(string ecm)
        {
            switch (ecm)
            {
                case "M":
                    return 1000;
                case "C":
                    return 100;
                default:
                    return 1;
            }
        }

        private (int, string) GetGlAccountForJob(int jobCompany, string job, int phaseGroup, string phase, int? costType, IDbTransaction transaction)
        {
            var param = new DynamicParameters();
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            param.Add("@jcco", jobCompany, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@job", job, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@phasegroup", phaseGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@phase", phase, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@costtype", costType, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@override", "N", dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@glacct", dbType: DbType.String, size: 20, direction: ParameterDirection.Output);
            param.Add("@GLOverride", dbType: DbType.String, size: 1, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, size: 30, direction: ParameterDirection.Output);

            // The procedure runs on the transaction's connection inside the transaction, so it
            // sees the header row and earlier writes made in the same transaction.
            transaction.Connection.Execute("vspJCCAGlacctDfltForPO", param, transaction, null, CommandType.StoredProcedure);

            return (param.Get<int>("@rcode"), param.Get<string>("@glacct"));
        }

        private (int, string) GetGlAccountForInventory(int company, string location, int materialGroup, string material, IDbTransaction transaction)
        {
            var param = new DynamicParameters();
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            param.Add("@co", company, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@location", location, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@matlgroup", materialGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@material", material, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@glacct", dbType: DbType.String, size: 20, direction: ParameterDirection.Output);
            param.Add("@overridegl", dbType: DbType.String, size: 1, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, size: 30, direction: ParameterDirection.Output);

            transaction.Connection.Execute("bspINGlacctDflt", param, transaction, null, CommandType.StoredProcedure);

            return (param.Get<int>("@rcode"), param.Get<string>("@glacct"));
        }

        /// <summary>
        /// Expense GL default from bspAPGlacctDflt, keyed by vendor group, vendor and material.
        /// This procedure has no override output.
        /// </summary>
        private (int, string) GetGlAccountForExpense(int vendorGroup, string vendor, int materialGroup, string material, IDbTransaction transaction)
        {
            var param = new DynamicParameters();
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            param.Add("@vendorgroup", vendorGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@vendor", vendor, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@matlgroup", materialGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@material", material, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@glacct", dbType: DbType.String, size: 20, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, size: 30, direction: ParameterDirection.Output);

            transaction.Connection.Execute("bspAPGlacctDflt", param, transaction, null, CommandType.StoredProcedure);

            return (param.Get<int>("@rcode"), param.Get<string>("@glacct"));
        }

        private (int, string) GetGlAccountForEquipment(int equipmentCompany, int emGroup, int? costType, string costCode, string equipment, IDbTransaction transaction)
        {
            var param = new DynamicParameters();
            param.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            param.Add("@emco", equipmentCompany, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@emgroup", emGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@costtype", costType, dbType: DbType.Int32, direction: ParameterDirection.Input);
            param.Add("@costcode", costCode, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@equipment", equipment, dbType: DbType.String, direction: ParameterDirection.Input);
            param.Add("@gltransacct", dbType: DbType.String, size: 20, direction: ParameterDirection.Output);
            param.Add("@GLOverride", dbType: DbType.String, size: 1, direction: ParameterDirection.Output);
            param.Add("@msg", dbType: DbType.String, size: 30, direction: ParameterDirection.Output);

            transaction.Connection.Execute("bspEMGlacctDflt", param, transaction, null, CommandType.StoredProcedure);

            return (param.Get<int>("@rcode"), param.Get<string>("@gltransacct"));
        }

        /// <summary>
        /// Reads the saved entry back by company and key id and wraps it as one upsert change under
        /// the configured cache endpoint. The key has the form "keyid/{id}"; for example, key id 42
        /// gives "keyid/42".
        /// </summary>
        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            var dataReader = new DataReader(SystemConfig, Logger, new POBatchEntriesDataReaderConfig());
            var poBatchEntries = dataReader.GetPoEntriesForKeyId(_BatchEntryConfig.Co, keyID);
            var changeList = new Dictionary<string, List<CacheChange>>();
            // When the read returns null, a warning is logged and an empty change list is
            // returned, so no cache update happens.
            if (poBatchEntries == null)
            {
                Logger.Warn(String.Format("Could not find Purchase Order Batch Entry record for Company: {0} and KeyId: {1}", _BatchEntryConfig.Co, keyID), null, null);
            }
            else
            {
                // Only the first returned record is placed in the cache change.
                var item = JObject.FromObject(poBatchEntries.FirstOrDefault());
                changeList.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange> { new CacheChange { Data = item, Key = $"keyid/{keyID}", Operation = "upsert" } });
            }
            return changeList;
        }

    }
}
