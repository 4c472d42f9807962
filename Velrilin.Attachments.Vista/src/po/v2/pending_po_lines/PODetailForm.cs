/*
 * Builds and saves one pending purchase order line from a JSON item and the already-saved PO
 * header record. Add creates an in-memory record, copies header-level and item-level JSON values
 * into form properties, fills defaults and computes the original cost. It then branches on the
 * item type to set the posting company, validate type-specific fields, choose a unit of measure
 * and, when the item gives no GLAcct, derive one through one of four stored procedures run on the
 * caller's transaction. SetDefaultTaxCodeTaxType then settles tax type and tax code using the two
 * tax codes captured from the header, and the tax amount is computed before Save.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ap.v2;
using Velrilin.Attachments.Vista.FormToolingV2;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Vista.po.v2.pending_po_lines
{
    /// <summary>
    /// Form for pending PO detail lines; the two tax code fields are the only state this class
    /// keeps between calls.
    /// </summary>
    public class PODetailForm : Form
    {
        /// <summary>
        /// Vendor tax code taken from the header record in Add; it is the TaxCode fallback for
        /// expense, equipment and EM work order lines.
        /// </summary>
        private string _defaultVendorTaxCode;
        /// <summary>
        /// Ship location tax code from the header; when non-empty it is applied first for every
        /// line type except Job and SMWorkOrder.
        /// </summary>
        private string _defaultShipLocTaxCode;

        /// <summary>
        /// Loads the form definition by name through FormFactory, bound to the given transaction,
        /// passing POCo as an extra argument.
        /// </summary>
        public static PODetailForm CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<PODetailForm>("POPendingPurchaseOrderDetail", transaction, "POCo");
        }

        /// <summary>
        /// Add a PO line item using a standard format PO item
        /// </summary>
        public (bool Success, IEnumerable<IDictionary<string, object>> SaveRecordResult, IEnumerable<ValidationResult> ValidationErrors) Add(JObject inputObject, JToken item, IDictionary<string, object> savedHeaderRecord, IDbTransaction transaction)
        {
            // POCo must be present on the input object and convertible to an int.
            var posCo = inputObject["POCo"].Value<int>();

            // Both keys must exist in the header record; a null value leaves the field holding
            // whatever it held before this call.
            if (savedHeaderRecord["defaultVendorTaxCode"] != null) { _defaultVendorTaxCode = savedHeaderRecord["defaultVendorTaxCode"].ToString(); }
            if (savedHeaderRecord["defaultShipLocTaxCode"] != null) { _defaultShipLocTaxCode = savedHeaderRecord["defaultShipLocTaxCode"].ToString(); }

            // Add a new record in memory
            Add(transaction, posCo);
            // These properties are activated right after the record is created and before any JSON
            // value is copied in.
            ActivateFormProperties(new List<string>() { "PostToCo", "MatlGroup", "GLCo", "SupplierGroup" });

            // 1. Set key properties
            var customFields = item["__custom_fields"];

            // Set PO key property
            this.SetFormPropertyAndActivate("PO", savedHeaderRecord["PO"].ToString(), transaction);


            // 2. Set remaining properties from the JSON item
            this.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // Sources are applied in order: header fields, then the item, then its Amount and Tax
            // sub-objects, so a later source can overwrite an earlier one with the same property
            // name.
            this.SetFormPropertiesAndActivateFromJToken(item, transaction);
            if (item["Amount"] != null) { this.SetFormPropertiesAndActivateFromJToken(item["Amount"], transaction); }
            if (item["Tax"] != null) { this.SetFormPropertiesAndActivateFromJToken(item["Tax"], transaction); }

            // 3. Set other required properties to defaults
            this.ApplyDefaultValueIfNotSet("RecvYN", "N", transaction);
            // Defaults only fill gaps, so values supplied in the JSON win; these zero defaults
            // also keep the OrigCost parse below from seeing an empty value.
            this.ApplyDefaultValueIfNotSet("OrigUnits", 0m, transaction);
            this.ApplyDefaultValueIfNotSet("OrigUnitCost", 0m, transaction);
            this.ApplyDefaultValueIfNotSet("OrigECM", "E", transaction);
            this.ApplyDefaultValueIfNotSet("SupplierGroup", savedHeaderRecord["VendorGroup"], transaction);


            // 4. OrigCost calculate = OrigUnitCost / {OrigECM} × OrigUnits
            if (item["Amount"]?["OrigCost"] == null)
            {
                // Worked example: OrigUnitCost 250, OrigECM "C", OrigUnits 40 gives 250 / 100 × 40
                // = 100; with "E" the divisor is 1, so 250 × 40 = 10000.
                var ecm = GetProperty("OrigECM").Value?.ToString();
                // decimal.Parse throws if either value is null or not numeric text; this branch
                // runs only when the item supplies no Amount.OrigCost.
                var origUnitCost = decimal.Parse(GetProperty("OrigUnitCost").Value.ToString()) / GetECMAsInteger(ecm) * decimal.Parse(GetProperty("OrigUnits").Value.ToString());
                this.SetFormPropertyAndActivate("OrigCost", origUnitCost, transaction);
            }

            // 5. Request Date = bExpDate
            this.ApplyDefaultValueIfNotSet("ReqDate", savedHeaderRecord["ExpDate"], transaction);

            // Validation runs before custom fields are applied, so custom field values are set
            // after this pass.
            ValidateActiveRecord();

            // Add user defined fields from the JSON if there are any
            if (customFields is JObject)
            {
                // Only applied when __custom_fields is a JSON object; arrays, scalars or a missing
                // key are ignored.
                this.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }


            // 6 and 7. Tax handling
            if (GetProperty("TaxType").Value != null && int.Parse(GetProperty("TaxType").Value.ToString()) == (int)TaxCode.TaxType.Use)
            {
                if (GetProperty(POProps.LineItem.TaxCode).Value == null)
                    this.SetFormPropertyAndActivate("TaxGroup", GetProperty(POProps.LineItem.PayTaxGroup).Value ?? GetProperty(POProps.LineItem.JCCoTaxGroup).Value, transaction);
            }
            else
            {
                if (GetProperty(POProps.LineItem.TaxCode).Value == null)
                    this.SetFormPropertyAndActivate("TaxGroup", GetProperty(POProps.LineItem.JCCoTaxGroup).Value, transaction);
            }

            // Line item type specific properties
            Enum.TryParse(item["ItemType"].ToString(), out POLineType poLineType);

            // Each branch sets PostToCo to the company for that line type, validates its own
            // fields, picks a UM only when none was supplied, and derives GLAcct only when the
            // item lacks one.
            switch (poLineType)
            {
                case POLineType.Job:
                    {
                        // JCCo must be set; job lines post to the job cost company.
                        var ajcco = int.Parse(GetProperty("JCCo").Value.ToString());
                        this.SetFormPropertyAndActivate("PostToCo", ajcco, transaction);
                        ActivateFormProperties(new string[] { "PhaseGroup" });

                        ValidateProperty(POProps.Job.ValueKeyNames.PayTypeKey); // Validate pay type
                        ValidateProperty(POProps.LineItem.Phase); // Validate phase
                        ValidateProperty(POProps.LineItem.JCCType); // Validate cost type

                        // 8. If UM is not set, use UM from Phase and then Instance defaults in that order.
                        if (!GetProperty("UM").IsSet)
                        {
                            var instanceDefaultUM = GetProperty(POProps.LineItem.UM);
                            var phaseUM = GetProperty(POProps.LineItem.PhaseUM);

                            // Both UM sources are read before UM is written; the phase UM wins
                            // only when it is set and non-null, otherwise the POProps.LineItem.UM
                            // value is used.
                            this.SetFormPropertyAndActivate("UM", phaseUM.IsSet && phaseUM.Value != null ? phaseUM.Value : instanceDefaultUM.Value, transaction);
                        }

                        // 9. Derive GL account for job items from Job Cost Company and Phase and Cost Type
                        if (item["GLAcct"] == null)
                        {
                            // Cost type is passed as null when JCCType is unset; only the GL
                            // account from the result is used, not the return code.
                            var result = GetGlAccountForJob(ajcco, GetProperty("Job").Value.ToString(), this.PropValue<int>("PhaseGroup"), this.PropValue<string>(POProps.LineItem.Phase), GetProperty(POProps.LineItem.JCCType).Value != null ? this.PropValue<int>("JCCType") : new int?(), transaction);

                            // Set GLAcct field derived above
                            this.SetFormPropertyAndActivate("GLAcct", result.GlAccount, transaction);
                        }
                    }
                    break;
                case POLineType.Inventory:
                    {
                        // Inventory lines post to the inventory company.
                        this.SetFormPropertyAndActivate("PostToCo", this.PropValue<int>("INCo"), transaction);
                        ValidateProperty(POProps.LineItem.MatlLoc); // Validate location 

                        // 8. If UM is not set, use the Instance default.
                        if (!GetProperty("UM").IsSet)
                        {
                            var instanceDefaultUM = GetProperty(POProps.LineItem.UM);
                            this.SetFormPropertyAndActivate("UM", instanceDefaultUM.Value, transaction);
                        }

                        // Derive GL account for material items
                        if (item["GLAcct"] == null)
                        {
                            // The company passed is POCo from the input object, parsed again from
                            // its string form.
                            var result = GetGlAccountForInventory(int.Parse(inputObject["POCo"].ToString()), this.PropValue<string>("Loc"), this.PropValue<int>("MatlGroup"), this.PropValue<string>("Material"), transaction);

                            this.SetFormPropertyAndActivate("GLAcct", result.GlAccount, transaction);
                        }
                    }
                    break;
                case POLineType.Expense:
                    {
                        // Expense lines post to the GL company, and validation of the SM work
                        // order field is turned off for them.
                        this.SetFormPropertyAndActivate("PostToCo", this.PropValue<int>("GLCo"), transaction);

                        DisableFormFieldValidation(POProps.LineItem.SMWorkOrder);

                        ValidateProperty(POProps.LineItem.MatlLoc); // Validate location 

                        // 8. If UM is not set, use the Instance default.
                        if (!GetProperty("UM").IsSet)
                        {
                            var instanceDefaultUM = GetProperty(POProps.LineItem.UM);
                            this.SetFormPropertyAndActivate("UM", instanceDefaultUM.Value, transaction);
                        }

                        // Derive GL account for expense items
                        if (item["GLAcct"] == null)
                        {
                            // The expense lookup is keyed by vendor group and vendor from the
                            // saved header, plus material group and material from the line.
                            var result = GetGlAccountForExpense(int.Parse(savedHeaderRecord["VendorGroup"].ToString()), savedHeaderRecord["Vendor"].ToString(), this.PropValue<int>("MatlGroup"), this.PropValue<string>("Material"), transaction);

                            this.SetFormPropertyAndActivate("GLAcct", result.GlAccount, transaction);
                        }
                    }
                    break;
                case POLineType.Equipment:
                // Equipment and EM work order lines share one branch and post to the equipment
                // company.
                case POLineType.EMWorkOrder:
                    {
                        ActivateFormProperties(new string[] { "EMGroup" });
                        this.SetFormPropertyAndActivate("PostToCo", this.PropValue<int>("EMCo"), transaction);

                        ActivateFormProperties(new string[] { "EMGroup" });
                        ValidateProperty(POProps.LineItem.EMEquipment); // Validate equipment
                        ValidateProperty(POProps.LineItem.CostCode); // Validate cost code
                        // The cost type validation result is kept because it decides which UM
                        // source is used below.
                        var validateCostTypeResult = ValidateProperty("EMCType"); // Validate cost type

                        // 8. If UM is not set, use UM from the cost type and then Instance defaults in that order.
                        if (!GetProperty("UM").IsSet)
                        {
                            // A valid cost type supplies UM from EMUM; otherwise the location is
                            // validated and the POProps.LineItem.UM value is used.
                            if (validateCostTypeResult.Success)
                            {
                                this.SetFormPropertyAndActivate("UM", GetProperty(POProps.LineItem.EMUM).Value, transaction);
                            }
                            else
                            {
                                ValidateProperty(POProps.LineItem.MatlLoc);
                                this.SetFormPropertyAndActivate("UM", GetProperty(POProps.LineItem.UM).Value, transaction);
                            }
                        }

                        // Derive GL account for equipment items
                        if (item["GLAcct"] == null)
                        {
                            // EMCType is passed as null when unset; the GL account comes back from
                            // a differently named output parameter than in the other lookups.
                            var result = GetGlAccountForEquipment(this.PropValue<int>("EMCo"), this.PropValue<int>("EMGroup"), GetProperty("EMCType").Value != null ? this.PropValue<int>("EMCType") : new int?(), this.PropValue<string>("CostCode"), this.PropValue<string>("Equip"), transaction);

                            this.SetFormPropertyAndActivate("GLAcct", result.GlAccount, transaction);
                        }
                    }
                    break;
            }

            // Runs after the type-specific branch and before OrigTax is computed, since OrigTax
            // depends on the TaxCode this may set.
            SetDefaultTaxCodeTaxType(poLineType, this, transaction);

            if (GetProperty("TaxCode").IsSet)
            {
                // TaxRate and GSTRate are activated only after TaxCode validates, and only when a
                // tax code is set.
                ValidateProperty("TaxCode");
                ActivateFormProperties(new string[] {"TaxRate", "GSTRate"});
                // TryParse leaves 0 for a null or unparsable value, so a missing rate or cost
                // gives OrigTax 0 instead of throwing.
                decimal.TryParse(GetProperty("TaxRate").Value?.ToString(), out decimal taxRate);
                decimal.TryParse(GetProperty("OrigCost").Value?.ToString(), out decimal origCost);

                // Worked example: TaxRate 0.0825 and OrigCost 100 give OrigTax 8.25.
                this.SetFormPropertyAndActivate("OrigTax", taxRate * origCost, transaction);
            }

            // If UOM = LS
            if (GetProperty("UM").Value?.ToString() == "LS")
            {
                // For a lump-sum UM, units and unit cost are zeroed and ECM is deactivated; this
                // method does not recompute OrigCost or OrigTax afterwards.
                this.SetFormPropertyAndActivate("OrigUnits", 0m, transaction);
                this.SetFormPropertyAndActivate("OrigUnitCost", 0m, transaction);
                DeactivateFormProperties(new string[] { "OrigECM" });
            }

            // 11. Save the PO item using the information collected above.
            return Save(transaction);
        }

        /// <summary>
        /// Converts the ECM code to its divisor: "M" to 1000, "C" to 100, and anything else,
        /// including "E" and null, to 1.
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

        /// <summary>
        /// Runs vspJCCAGlacctDfltForPO with override "N" and returns its return status and the GL
        /// account; the GLOverride and msg outputs are declared but not read.
        /// </summary>
        private (int ReturnCode, string GlAccount) GetGlAccountForJob(int jobCompany, string job, int phaseGroup, string phase, int? costType, IDbTransaction transaction)
        {
            var sp = new DynamicParameters();

            // ReturnValue direction captures the procedure's RETURN status as an int.
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@jcco", jobCompany, DbType.Int32, ParameterDirection.Input);
            sp.Add("@job", job, DbType.String, ParameterDirection.Input);
            sp.Add("@phasegroup", phaseGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@phase", phase, DbType.String, ParameterDirection.Input);
            sp.Add("@costtype", costType, DbType.Int32, ParameterDirection.Input); 
            sp.Add("@override", "N", DbType.String, ParameterDirection.Input);
            // Output sizes must be declared for string outputs; a GL account longer than 20
            // characters would not fit this parameter.
            sp.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@GLOverride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

            // The command runs on the transaction's own connection and is enlisted in that
            // transaction, so its reads see uncommitted work from the same transaction.
            transaction.Connection.Execute("vspJCCAGlacctDfltForPO", sp, transaction: transaction, commandType: CommandType.StoredProcedure);

            return (sp.Get<int>("@rcode"), sp.Get<string>("@glacct"));
        }

        /// <summary>
        /// Runs bspINGlacctDflt for an inventory company, location and material; only the return
        /// status and GL account are read back.
        /// </summary>
        private (int ReturnCode, string GlAccount) GetGlAccountForInventory(int company, string location, int materialGroup, string material, IDbTransaction transaction)
        {
            var sp = new DynamicParameters();

            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@co", company, DbType.Int32, ParameterDirection.Input);
            sp.Add("@location", location, DbType.String, ParameterDirection.Input);
            sp.Add("@matlgroup", materialGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@material", material, DbType.String, ParameterDirection.Input);
            sp.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@overridegl", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

            // Same connection and transaction handling as the job lookup.
            transaction.Connection.Execute("bspINGlacctDflt", sp, transaction: transaction, commandType: CommandType.StoredProcedure);

            return (sp.Get<int>("@rcode"), sp.Get<string>("@glacct"));
        }

        /// <summary>
        /// Runs bspAPGlacctDflt keyed by vendor group, vendor and material; only the return status
        /// and GL account are read back.
        /// </summary>
        private (int ReturnCode, string GlAccount) GetGlAccountForExpense(int vendorGroup, string vendor, int materialGroup, string material, IDbTransaction transaction)
        {
            var sp = new DynamicParameters();

            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@vendorgroup", vendorGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@vendor", vendor, DbType.String, ParameterDirection.Input);
            sp.Add("@matlgroup", materialGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@material", material, DbType.String, ParameterDirection.Input);
            sp.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

            // Same connection and transaction handling as the job lookup.
            transaction.Connection.Execute("bspAPGlacctDflt", sp, transaction: transaction, commandType: CommandType.StoredProcedure);

            return (sp.Get<int>("@rcode"), sp.Get<string>("@glacct"));
        }

        private (int ReturnCode, string GlAccount) GetGlAccountForEquipment(int equipmentCompany, int emGroup, int? costType, string costCode, string equipment, IDbTransaction transaction)
        {
            var sp = new DynamicParameters();

            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@emco", equipmentCompany, DbType.Int32, ParameterDirection.Input);
            sp.Add("@emgroup", emGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@costtype", costType, DbType.Int32, ParameterDirection.Input);
            sp.Add("@costcode", costCode, DbType.String, ParameterDirection.Input);
            sp.Add("@equipment", equipment, DbType.String, ParameterDirection.Input);
            sp.Add("@gltransacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@GLOverride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

            transaction.Connection.Execute("bspEMGlacctDflt", sp, transaction: transaction, commandType: CommandType.StoredProcedure);

            // The GLOverride and msg outputs are declared but not read.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@gltransacct"));
        }

        /// <summary>
        /// Settles TaxType and TaxCode on the given form in a fixed order: default TaxType, then
        /// TaxCode from ship location or line-type source, then TaxType is cleared if no TaxCode
        /// ended up set.
        /// </summary>
        private void SetDefaultTaxCodeTaxType(POLineType poItemType, Form lineForm, IDbTransaction transaction)
        {
            // Validation runs first so the looked-up values read below, such as country code and
            // default tax codes, are available.
            lineForm.ValidateActiveRecord();

            // An empty TaxType defaults to None unless the HQ country code is "US", where it
            // defaults to Use.
            if (string.IsNullOrEmpty(lineForm.PropValue<string>("TaxType")))
            {
                if (lineForm.PropValue<string>(POProps.LineItem.HQCountryCode) != "US")
                {
                    lineForm.ApplyDefaultValueIfNotSet("TaxType", (int)TaxCode.TaxType.None, transaction);
                }
                else
                {
                    lineForm.ApplyDefaultValueIfNotSet("TaxType", (int)TaxCode.TaxType.Use, transaction);
                }
            }

            // Tax code defaults apply when UsesTaxDefault is empty or "Y", and always for
            // SMWorkOrder lines.
            if (string.IsNullOrEmpty(lineForm.PropValue<string>(POProps.LineItem.UsesTaxDefault)) || lineForm.PropValue<string>(POProps.LineItem.UsesTaxDefault) == "Y" || poItemType == POLineType.SMWorkOrder)
            {
                var shipLocTaxCodeApplied = false;

                switch (poItemType)
                {
                    case POLineType.Job:
                    case POLineType.SMWorkOrder:
                        break;
                    default:
                        // The flag is set whenever a ship location code exists, even if TaxCode
                        // was already set and nothing changed, so the line-type fallback below is
                        // then skipped.
                        if (!string.IsNullOrEmpty(_defaultShipLocTaxCode))
                        {
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", _defaultShipLocTaxCode, transaction);
                            shipLocTaxCodeApplied = true;
                            break;
                        }
                        else
                        {
                            break;
                        }
                }

                if (!shipLocTaxCodeApplied)
                {
                    // Fallback by line type: Job uses the phase tax code, Inventory the material
                    // tax code, and expense and equipment types the vendor tax code; SMWorkOrder
                    // and any other type get no default here.
                    switch (poItemType)
                    {
                        case POLineType.Job:
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", lineForm.PropValue<string>(POProps.Job.PhaseTaxCode), transaction);
                            break;
                        case POLineType.Inventory:
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", lineForm.PropValue<string>(POProps.Inventory.MaterialTaxCode), transaction);
                            break;
                        case POLineType.Expense:
                        case POLineType.Equipment:
                        case POLineType.EMWorkOrder:
                            lineForm.ApplyDefaultValueIfNotSet("TaxCode", _defaultVendorTaxCode, transaction);
                            break;
                        default:
                            break;
                    }
                }
            }

            // A line left without a TaxCode has its TaxType cleared, so a tax type is never saved
            // without a tax code.
            if (!lineForm.GetProperty("TaxCode").IsSet)
            {
                lineForm.SetProperty("TaxType", null, transaction);
            }
        }
    }
}
