/*
 * Adds one entry to a purchase-order change-order batch, and creates a new PO line first when the
 * input describes one. BeforeFormLoad pulls the POItem token out of the input and keeps it in
 * _poItemInfo. BeforeBatchEntryAction then reads that field, so it must run after BeforeFormLoad
 * on the same instance. A numeric POItem points at an existing line. An object POItem together
 * with a NewLineItem builds a line on the POEntryItems form, inserts it through vspPOAddItem, and
 * links the change order to it. Both paths finish in CalcChgTotCost, which fills the change totals
 * from bspPOCBChgTotCost. All database calls share the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ap.v2;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.po.v2.co_batch_entries.add
{
    /// <summary>
    /// Handler for change-order batch entries. The batch source, data path and form name are fixed
    /// through the base constructor.
    /// </summary>
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// Raw POItem token taken from the input in BeforeFormLoad. An integer names an existing
        /// line on the PO, and a JObject asks for a new line. It is instance state shared between
        /// the two hooks.
        /// </summary>
        private JToken _poItemInfo;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "POCB", "po/2/data/co_batch_entries", "POChgOrder", null, false) { }

        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            // Loads POChgOrder keyed by company. The override dictionary maps property 260 to the
            // name TaxCode.
            return FormFactory.LoadForm<Form>("POChgOrder", transaction, "Co", formPropertyOverrides: new Dictionary<int, string>() { { 260, "TaxCode" } });
        }

        protected override Task<BaseEventReturn> BeforeFormLoad(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDbTransaction transaction)
        {
            // Keeps the POItem token aside and removes it from the input. BeforeBatchEntryAction
            // reads the saved token, not the input key. If the input has no POItem, the field is
            // null.
            _poItemInfo = inputJObject["POItem"];
            inputJObject.Remove("POItem");


            return Task.FromResult(new BaseEventReturn {Success = true});
        }
        /// <summary>
        /// Checks the request against the existing PO lines and assigns the change-order number. It
        /// then creates the new PO line when one is described and computes the change totals.
        /// Conflicting input returns Success = false with an error and no insert. Missing or
        /// unparsable data inside the line-type branches throws instead.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            var inputJTokenNewLineItem = inputJObject["NewLineItem"];
            var inputJTokenCustomFields = inputJObject["__custom_fields"];
            var inputJTokenPoChangeOrderNumber = inputJObject["PocoNum"];
            var errors = new List<string>();
            string po;
            // These four flags come from the raw NewLineItem input, before any form default is
            // applied. Later they decide whether UM, ECM and unit cost come from the caller, the
            // material master or defaults.
            var hasMaterialUmProvided = !string.IsNullOrWhiteSpace(inputJTokenNewLineItem?["Amount"]?["UM"]?.Value<string>());
            var hasMaterialEcmProvided = !string.IsNullOrWhiteSpace(inputJTokenNewLineItem?["Amount"]?["OrigECM"]?.Value<string>());
            var hasMaterialIdProvided = !string.IsNullOrWhiteSpace(inputJTokenNewLineItem?["Material"]?.Value<string>());
            var hasMaterialCostProvided = !string.IsNullOrWhiteSpace(inputJTokenNewLineItem?["Amount"]?["OrigUnitCost"]?.Value<string>());

            // PO is read without a null check, so the loaded form must already hold a PO value.
            po = form.GetProperty("PO").Value.ToString();
            // Marks the entry as an add and defaults the date to today. The four change quantities
            // and costs default to zero when the input left them unset.
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            form.ApplyDefaultValueIfNotSet("ChangeOrder", null, transaction);
            form.ApplyDefaultValueIfNotSet("ActDate", DateTime.Now.ToString("yyyy-MM-dd"), transaction);
            form.ApplyDefaultValueIfNotSet("ChangeCurUnits", 0.00m, transaction);
            form.ApplyDefaultValueIfNotSet("ChangeBOUnits", 0.00m, transaction);
            form.ApplyDefaultValueIfNotSet("ChangeCurCost", 0.00m, transaction);
            form.ApplyDefaultValueIfNotSet("ChangeBOCost", 0.00m, transaction);

            var changeCurUnits = decimal.Parse(form.GetProperty("ChangeCurUnits").Value?.ToString() ?? "0");

            // When _poItemInfo is a JObject, the method answers false without querying, so only a
            // numeric POItem can match an existing line.
            var(poItemExistsOnPo, existingPoItemInfo) = POItemExistsOnPO(po, _BatchEntryConfig.Co, _poItemInfo, transaction);

            // An existing line's UM and ECM become defaults on the change order. Values given in
            // the input still take precedence.
            if (poItemExistsOnPo)
            {
                form.ApplyDefaultValueIfNotSet("UM", existingPoItemInfo.UM, transaction);
                form.ApplyDefaultValueIfNotSet("ECM", existingPoItemInfo.OrigECM, transaction);
            }
            

            // An existing line and a NewLineItem object cannot be combined. The request is
            // rejected before any number is reserved or anything is inserted.
            if (poItemExistsOnPo && inputJTokenNewLineItem is JObject)
            {
                return new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError>()
                    {
                        new ActionError
                        {
                            Text = "Provided PoItem already exists on PO: " + po + " and a NewLineItem was provided."
                        }
                    }
                };
            }

            // A new line needs its details. Example: POItem as an object with no NewLineItem key
            // fails here.
            if (!poItemExistsOnPo && inputJTokenNewLineItem == null)
            {
                return new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError>()
                    {
                        new ActionError
                        {
                            Text = "Provided PoItem does not exist on PO: " + po + " and no new line item details were provided."
                        }
                    }
                };
            }

            // Runs only when the caller gave no PocoNum. An existing line gets its number from
            // bspPOItemValForPOCB. A new line always starts at change order 1.
            if (inputJTokenPoChangeOrderNumber == null)
            {
                var nextPoChangeOrderNumber = poItemExistsOnPo
                    ? MarkPoAsInUseAndGetNextPoChangeOrderNumber(_BatchEntryConfig.Co, po, _poItemInfo.Value<int>(), _BatchEntryConfig.BatchId, (DateTime) _BatchEntryConfig.Mth, transaction)
                    : 1;
                
                form.SetFormPropertyAndActivate("POCONum", nextPoChangeOrderNumber, transaction);
            }

            // PO is validated only after POCONum is set, and before the new-line branch reads
            // PO-level properties.
            form.ValidateProperty("PO");
            
            // New-line path. It builds the line on the POEntryItems form and collects the same
            // values into an AddPoItemRequest for vspPOAddItem.
            if (inputJTokenNewLineItem is JObject inputJObjectNewLineItemDetails)
            {
                // ItemType must be present and integer-convertible, or Value<int> throws.
                var newLineItemType = inputJTokenNewLineItem["ItemType"].Value<int>();
                var newLineItemAmount = inputJObjectNewLineItemDetails["Amount"];
                var newLineItemTax = inputJObjectNewLineItemDetails["Tax"];

                var poItemNumber = _poItemInfo is JObject
                    ? GetNextPoItemNumber(po, _BatchEntryConfig.Co, transaction)
                    : _poItemInfo.Value<int>();
                int? smCostType = null;

                form.SetFormPropertyAndActivate("POItem", poItemNumber, transaction);

                // Reads the number in change-order property 75. If it does not parse, vendor stays
                // 0. It later fills SupplierGroup and the expense GL lookup.
                int.TryParse(form.GetProperty(75).Value?.ToString(), out var vendor);

                // Request fields are lower-case strings. AddPoItem turns each public property into
                // a stored-procedure parameter of the same name.
                var addPoItemRequest = new AddPoItemRequest
                {
                    po = form.GetProperty("PO").Value.ToString(),
                    poco = _BatchEntryConfig.Co.ToString(),
                    poitem = poItemNumber.ToString(),
                    batchid = _BatchEntryConfig.BatchId.ToString(),
                    batchmth = _BatchEntryConfig.Mth.ToString(),
                    desc = inputJObjectNewLineItemDetails["Description"]?.ToString()
                };
                // Loads POEntryItems keyed by company and maps property 108 to the name Mth.
                var poEntryItemsForm = FormFactory.LoadForm<Form>("POEntryItems", transaction, "Co", formPropertyOverrides: new Dictionary<int, string>()
                {
                    { 108, "Mth" }
                });

                // Add opens a new record for the batch company, and every later Set and Apply call
                // targets it.
                poEntryItemsForm.Add(transaction, _BatchEntryConfig.Co);
                poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(167), transaction);
                // Three JSON levels are applied in order: the whole input, then NewLineItem, then
                // its Amount object. Nested Amount values are set last.
                poEntryItemsForm.SetFormPropertiesAndActivateFromJToken(inputJObject, transaction); // Sets Custom Fields and Notes.

                poEntryItemsForm.SetFormPropertiesAndActivateFromJToken(inputJObjectNewLineItemDetails, transaction);
                poEntryItemsForm.SetFormPropertiesAndActivateFromJToken(newLineItemAmount, transaction);

                // SupplierGroup is always overwritten with the value parsed from property 75,
                // whatever the input held.
                poEntryItemsForm.SetProperty("SupplierGroup", vendor, transaction);
                poEntryItemsForm.ApplyDefaultValueIfNotSet("RecvYN", "N", transaction);
                poEntryItemsForm.ApplyDefaultValueIfNotSet("OrigECM", "E", transaction);

                // This first validation runs before any values are read back. The result that
                // decides success is the second validation, run after UM is settled.
                poEntryItemsForm.ValidateActiveRecord();

                addPoItemRequest.notes = poEntryItemsForm.GetProperty("Notes").Value?.ToString();
                addPoItemRequest.material = poEntryItemsForm.GetProperty("Material").Value?.ToString();
                addPoItemRequest.matlgrp = poEntryItemsForm.GetProperty("MatlGroup").Value?.ToString();
                addPoItemRequest.vendmatid = poEntryItemsForm.GetProperty("VendMatId").Value?.ToString();
                // Enum.TryParse succeeds for any integer string, even one that names no member.
                // Example: ItemType 9 reaches the default case and throws.
                if (Enum.TryParse(newLineItemType.ToString(), out POLineType poLineType))
                {
                    switch (poLineType)
                    {
                        // Job line. It validates company, job and phase in that order, and each
                        // validation precedes the defaults that depend on it.
                        case POLineType.Job:
                            addPoItemRequest.itemtype = 1;
                            poEntryItemsForm.ValidateProperty("JCCo");

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(163), transaction);

                            addPoItemRequest.jcco = poEntryItemsForm.GetProperty(111).Value?.ToString();
                            addPoItemRequest.job = poEntryItemsForm.GetProperty(141).Value?.ToString();
                            poEntryItemsForm.ValidateProperty("Job");

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", poEntryItemsForm.GetProperty(230), transaction);

                            addPoItemRequest.phase = poEntryItemsForm.GetProperty("Phase").Value?.ToString();
                            poEntryItemsForm.ValidateProperty("Phase");
                            addPoItemRequest.phasegrp = poEntryItemsForm.GetProperty(137).Value?.ToString();
                            addPoItemRequest.jcctype = poEntryItemsForm.GetProperty("JCCType").Value?.ToString();

                            
                            // A blank JCCType becomes a null cost type for the GL lookup, not
                            // zero.
                            var costType = !string.IsNullOrWhiteSpace(addPoItemRequest.jcctype) ? int.Parse(addPoItemRequest.jcctype) : (int?) null;
                            // The GL account given on the form wins. Otherwise it comes from
                            // vspJCCAGlacctDfltForPO. jcco and phasegrp then must parse as
                            // integers, or int.Parse throws.
                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString() ??
                                                      GetGlAccountForJob(int.Parse(addPoItemRequest.jcco), addPoItemRequest.job, int.Parse(addPoItemRequest.phasegrp),
                                                          addPoItemRequest.phase, costType, transaction)
                                                          .glAccount;

                            break;
                        // Inventory line. INCo and Loc are read without a null check, so the input
                        // or the form defaults must supply them.
                        case POLineType.Inventory:
                            addPoItemRequest.itemtype = 2;
                            addPoItemRequest.inco = poEntryItemsForm.GetProperty("INCo").Value.ToString();
                            poEntryItemsForm.ValidateProperty("INCo");

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(163), transaction);
                            addPoItemRequest.loc = poEntryItemsForm.GetProperty("Loc").Value.ToString();
                            poEntryItemsForm.ValidateProperty("Loc");

                            // Without a form GL account, the account comes from bspINGlacctDflt
                            // for the batch company, location and material. matlgrp must then
                            // parse as an integer.
                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString() ??
                                                      GetGlAccountForInventory(_BatchEntryConfig.Co, addPoItemRequest.loc, int.Parse(addPoItemRequest.matlgrp),
                                                              addPoItemRequest.material, transaction)
                                                          .glAccount;
                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", poEntryItemsForm.GetProperty(171), transaction);

                            break;
                        // Expense line. When no material is given, a GL account must come from the
                        // input, because no lookup fallback applies.
                        case POLineType.Expense:
                            addPoItemRequest.itemtype = 3;
                            if (hasMaterialIdProvided == false)
                            {
                                if (string.IsNullOrWhiteSpace(poEntryItemsForm.GetProperty("GLAcct").Value?.ToString()))
                                {
                                    throw new Exception($"GL Account must be provided for Item Type 3 when material is not provided.");
                                }
                            }
                            
                            // The fallback passes the number from property 75 and change-order
                            // property 76 to bspAPGlacctDflt. With a material supplied, matlgrp
                            // must parse as an integer.
                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString() ??
                                                      GetGlAccountForExpense(vendor, form.GetProperty(76).Value?.ToString(), int.Parse(addPoItemRequest.matlgrp),
                                                          addPoItemRequest.material, transaction).glAccount;
                            if (string.IsNullOrWhiteSpace(addPoItemRequest.glacct))
                            {
                                throw new Exception("Unable to find default GL Account for Item Type 3, Material" + addPoItemRequest.material);
                            }

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(92), transaction);
                            break;
                        // Equipment line. The GL account comes only from the form, with no lookup
                        // fallback. TaxCode defaults from change-order property 92.
                        case POLineType.Equipment:
                            addPoItemRequest.itemtype = 4;
                            addPoItemRequest.emco = poEntryItemsForm.GetProperty("EMCo").Value?.ToString();
                            poEntryItemsForm.ValidateProperty("EMCo");

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(163), transaction);

                            addPoItemRequest.emgroup = poEntryItemsForm.GetProperty(156).Value?.ToString();
                            addPoItemRequest.emctype = poEntryItemsForm.GetProperty("EMCType").Value?.ToString();
                            addPoItemRequest.equip = poEntryItemsForm.GetProperty("Equip").Value?.ToString();
                            addPoItemRequest.comptype = poEntryItemsForm.GetProperty("CompType").Value?.ToString();
                            addPoItemRequest.component = poEntryItemsForm.GetProperty("Component").Value?.ToString();
                            addPoItemRequest.costcode = poEntryItemsForm.GetProperty("CostCode").Value?.ToString();
                            poEntryItemsForm.ValidateProperty("CostCode");

                            // Property 157 supplies the UM default here. The UM fallback below
                            // also reads property 157 for this type.
                            poEntryItemsForm.ApplyDefaultValueIfNotSet("UM", poEntryItemsForm.GetProperty(157), transaction);

                            if (!string.IsNullOrWhiteSpace(addPoItemRequest.emctype))
                            {
                                var emCType = int.Parse(addPoItemRequest.emctype);
                            }

                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString();
                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(92), transaction);

                            break;
                        // EM work-order line. It takes the same company, tax group and cost-code
                        // handling as the equipment case, plus WO and WOItem.
                        case POLineType.EMWorkOrder:
                            addPoItemRequest.itemtype = 5;
                            addPoItemRequest.emco = poEntryItemsForm.GetProperty("EMCo").Value?.ToString();
                            poEntryItemsForm.ValidateProperty("EMCo");

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(163), transaction);

                            addPoItemRequest.emgroup = poEntryItemsForm.GetProperty(156).Value?.ToString();
                            addPoItemRequest.emctype = poEntryItemsForm.GetProperty("EMCType").Value?.ToString();
                            addPoItemRequest.wo = poEntryItemsForm.GetProperty("WO").Value?.ToString();
                            addPoItemRequest.woitem = poEntryItemsForm.GetProperty("WOItem").Value?.ToString();
                            addPoItemRequest.costcode = poEntryItemsForm.GetProperty("CostCode").Value?.ToString();
                            addPoItemRequest.equip = poEntryItemsForm.GetProperty("Equip").Value?.ToString();

                            poEntryItemsForm.ValidateProperty("CostCode");

                            if (!string.IsNullOrWhiteSpace(addPoItemRequest.emctype))
                            {
                                var emCType = int.Parse(addPoItemRequest.emctype);
                            }

                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString();

                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", form.GetProperty(92), transaction);
                            break;
                        // SM work-order line. TaxGroup defaults from property 164, the same
                        // property checked after the switch.
                        case POLineType.SMWorkOrder:
                            addPoItemRequest.itemtype = 6;
                            addPoItemRequest.smco = poEntryItemsForm.GetProperty("SMCo").Value?.ToString();

                            poEntryItemsForm.ValidateProperty("SMCo");
                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxGroup", poEntryItemsForm.GetProperty(164), transaction);

                            addPoItemRequest.smworkorder = poEntryItemsForm.GetProperty("SMWorkOrder").Value?.ToString();
                            addPoItemRequest.smscope = poEntryItemsForm.GetProperty("SMScope").Value?.ToString();
                            poEntryItemsForm.ValidateProperty("SmScope");
                            // SMCostType is not in the request object. It is kept in smCostType
                            // and passed to AddPoItem only as @SMCostType.
                            smCostType = !string.IsNullOrWhiteSpace(poEntryItemsForm.GetProperty("SMCostType").Value
                                ?.ToString())
                                ? int.Parse(poEntryItemsForm.GetProperty("SMCostType").Value?.ToString())
                                : (int?) null;
                            addPoItemRequest.SMJCCT = poEntryItemsForm.GetProperty("SMJCCostType").Value?.ToString();
                            addPoItemRequest.SMPhase = poEntryItemsForm.GetProperty("SMPhase").Value?.ToString();
                            addPoItemRequest.SMPhaseGroup = poEntryItemsForm.GetProperty("SMPhaseGroup").Value?.ToString();
                            addPoItemRequest.glacct = poEntryItemsForm.GetProperty("GLAcct").Value?.ToString();

                            // TaxCode defaults from property 169 when TaxType is "2" and from
                            // property 174 otherwise.
                            poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxCode", poEntryItemsForm.GetProperty("TaxType").Value?.ToString() == "2" ? 
                                poEntryItemsForm.GetProperty(169) : 
                                poEntryItemsForm.GetProperty(174), transaction);
                            break;
                        default:
                            throw new Exception($"PO Change for Line Type {newLineItemType} is not supported.");
                    }

                    // Property 164 must have a value after the line-type defaults, because it
                    // becomes the request's taxgroup. Without it the call returns a failure result
                    // rather than throwing.
                    if (poEntryItemsForm.GetProperty(164).Value?.ToString() == null)
                    {
                        return new BaseEventReturn
                        {
                            Success = false,
                            Errors = new List<ActionError>()
                            {
                                new ActionError
                                {
                                    Text = $"There is no TaxGroup Defaulted for Line Type {newLineItemType}."
                                }
                            }
                        };
                    }

                    // Defaults used when no material is given: cost "0", with null UM and ECM.
                    var materialInfo = (success: true, matlCost: "0", matlUm: (string) null, matlEcm: (string) null);

                    // GetMaterialInfo throws when the material is not in HQMT, so an unknown
                    // material stops the add.
                    if (hasMaterialIdProvided)
                        materialInfo = GetMaterialInfo(int.Parse(addPoItemRequest.matlgrp), addPoItemRequest.material, transaction);

                    addPoItemRequest.taxgroup = poEntryItemsForm.GetProperty(164).Value?.ToString();

                    // The Tax object is applied after the line-type defaults, so values the caller
                    // supplies take precedence.
                    poEntryItemsForm.SetFormPropertiesAndActivateFromJToken(newLineItemTax, transaction);
                    
                    // TaxType is defaulted from the company only when a non-empty TaxCode is
                    // present. Without a tax code, TaxType keeps whatever the form holds.
                    if (poEntryItemsForm.GetProperty("TaxCode").Value != null && poEntryItemsForm.GetProperty("TaxCode").Value.ToString() != string.Empty)
                    {
                        poEntryItemsForm.ApplyDefaultValueIfNotSet("TaxType", GetDefaultTaxType(inputJObject["Co"].Value<int>(), transaction), transaction);
                    }
                    
                    addPoItemRequest.taxcode = poEntryItemsForm.GetProperty("TaxCode").Value?.ToString();
                    addPoItemRequest.taxtype = poEntryItemsForm.GetProperty("TaxType").Value?.ToString();


                    var tryMaterialCostEcmProvidedIfNecessary = hasMaterialIdProvided ? materialInfo.success : true;

                    poEntryItemsForm.ValidateActiveRecord();

                    // Tax and GST rates fall back to 0 when the properties are empty or not
                    // numeric.
                    decimal.TryParse(poEntryItemsForm.GetProperty(166).Value?.ToString(), out var taxRate);
                    addPoItemRequest.taxrate = taxRate;

                    decimal.TryParse(poEntryItemsForm.GetProperty(168).Value?.ToString(), out var gstRate);
                    addPoItemRequest.gstrate = gstRate;

                    // GLCo is read without a null check and must have a value after validation.
                    addPoItemRequest.glco = poEntryItemsForm.GetProperty("GLCo").Value.ToString();

                    addPoItemRequest.recyn = poEntryItemsForm.GetProperty("RecvYN").Value?.ToString();
                    addPoItemRequest.reqdate = poEntryItemsForm.GetProperty("ReqDate").Value?.ToString();
                    addPoItemRequest.paycategory = poEntryItemsForm.GetProperty("PayCategory").Value?.ToString();
                    addPoItemRequest.paytype = poEntryItemsForm.GetProperty("PayType").Value?.ToString();

                    addPoItemRequest.supplier = poEntryItemsForm.GetProperty("Supplier").Value?.ToString();
                    addPoItemRequest.suppliergroup = poEntryItemsForm.GetProperty("SupplierGroup").Value?.ToString();

                    // ECM comes from the material master only when a material was given and the
                    // caller sent no OrigECM. Otherwise it comes from property 375. Either way, a
                    // missing value becomes "E".
                    if (!hasMaterialEcmProvided && hasMaterialIdProvided)
                    {
                        addPoItemRequest.origecm = materialInfo.matlEcm ?? "E";
                    }
                    else
                    {
                        addPoItemRequest.origecm = poEntryItemsForm.GetProperty(375).Value?.ToString() ?? "E";
                    }
                    // The chosen ECM is written back to property 375 so the form matches the
                    // request.
                    poEntryItemsForm.SetFormPropertyAndActivate(375, addPoItemRequest.origecm, transaction);

                    // Same order for unit cost. Example: material given without OrigUnitCost uses
                    // HQMT Cost, and no material with an empty property 185 gives "0".
                    if (!hasMaterialCostProvided && hasMaterialIdProvided)
                    {
                        addPoItemRequest.origunitcost = materialInfo.matlCost;
                    }
                    else
                    {
                        addPoItemRequest.origunitcost = poEntryItemsForm.GetProperty(185).Value?.ToString() ?? "0";
                    }
                    poEntryItemsForm.SetFormPropertyAndActivate(185, addPoItemRequest.origunitcost, transaction);


                    var detUm = poEntryItemsForm.GetProperty("UM").Value?.ToString();

                    // The input had no UM, so one is derived. Cost 12.50 gives "EA" and cost 0
                    // gives "LS". A material's purchase UM or the line type's UM property replaces
                    // that guess.
                    if (!hasMaterialUmProvided)
                    {
                        detUm = decimal.Parse(addPoItemRequest.origunitcost) != 0 ? "EA" : "LS";

                        if (hasMaterialIdProvided)
                        {
                            detUm = materialInfo.matlUm;
                        }
                        else
                        {
                            // Expense and SM work-order lines have no case here, so they keep the
                            // EA/LS guess. The other cases read properties without a null check.
                            var itemType = inputJTokenNewLineItem["ItemType"].Value<int>();
                            switch (itemType)
                            {
                                case (int) POLineType.Job:
                                    detUm = poEntryItemsForm.GetProperty(228).Value.ToString();
                                    break;

                                case (int) POLineType.Inventory:
                                    detUm = poEntryItemsForm.GetProperty(554).Value.ToString();
                                    break;

                                case (int) POLineType.Equipment:
                                    detUm = poEntryItemsForm.GetProperty(157).Value.ToString();
                                    break;

                                case (int) POLineType.EMWorkOrder:
                                    detUm = poEntryItemsForm.GetProperty(157).Value.ToString();
                                    break;
                            }
                        }
                        

                        
                    }
                    else
                    {
                        // A caller-supplied LS unit clears the request's ECM and sets its unit
                        // cost to "0". Only the request changes, and properties 375 and 185 keep
                        // the values set above.
                        if (detUm.Equals("LS", StringComparison.InvariantCultureIgnoreCase))
                        {
                            addPoItemRequest.origecm = null;
                            addPoItemRequest.origunitcost = "0";
                        }
                    }

                    addPoItemRequest.um = detUm;

                    poEntryItemsForm.SetFormPropertyAndActivate("UM", addPoItemRequest.um, transaction);

                    // When the final validation fails, the error list is built from the validation
                    // results Save returns. Each error carries the property name, and a fixed text
                    // replaces a missing message.
                    if (poEntryItemsForm.ValidateActiveRecord().Item1 == false)
                    {
                        var(success, savedRecords, validationResults) = poEntryItemsForm.Save(transaction);
                        return new BaseEventReturn()
                        {
                            Success = false,
                            Errors = validationResults.Select(x => new ActionError()
                                {
                                    Source = new List<string>()
                                    {
                                        x.ValidatedPropertyName
                                    },
                                    Text = x.ErrorMessage ?? "Vista did not provide an error message."
                                })
                                .ToList()
                        };
                    }

                    // The PO line is inserted only after validation passes. AddPoItem throws if
                    // the procedure reports an error or the new row cannot be read back.
                    var keyId = AddPoItem(addPoItemRequest, smCostType, transaction);

                    // Copies the new line's UM and OrigECM onto the change order before the
                    // total-cost calculation reads UM.
                    form.SetFormPropertyAndActivate("UM", poEntryItemsForm.GetProperty("UM"), transaction);
                    form.SetFormPropertyAndActivate("ECM", poEntryItemsForm.GetProperty("OrigECM"), transaction);
                }
            }
            else
            {
                // Existing-line path. Only the line number is set, and UM and ECM were defaulted
                // from the PO line earlier.
                form.SetFormPropertyAndActivate("POItem", _poItemInfo.Value<int>(), transaction);
            }

            // Runs on both paths. A failure becomes an error tagged with the procedure name, with
            // no exception.
            var (calcCostSuccess, calcCostError) = CalcChgTotCost(form, transaction);

            if (!calcCostSuccess)
            {
                return new BaseEventReturn
                {
                    Success = false,
                    Errors = new List<ActionError>()
                    {
                        new ActionError
                        {
                            Source = new List<string>{"bspPOCBChgTotCost"},
                            Text = calcCostError
                        }
                    }
                };
            }

            return new BaseEventReturn {Success = true};
        }

        /// <summary>
        /// Computes change totals through bspPOCBChgTotCost and writes them back to the form. It
        /// returns (false, message) on a procedure status of 1 or on any exception, which is logged
        /// first.
        /// </summary>
        private (bool success, string error) CalcChgTotCost(Form form, IDbTransaction transaction)
        {
            try
            {
                // The procedure runs only when properties 40 and 50 both hold non-empty text.
                // Otherwise the form is left unchanged and the method reports success.
                if (!string.IsNullOrEmpty(form.GetProperty(40).Value?.ToString()))
                {
                    if (!string.IsNullOrEmpty(form.GetProperty(50).Value?.ToString()))
                    {
                        // Empty POItem, ChangeCurUnits, CurUnitCost and property 120 are sent as
                        // 0. Mth must parse as a date, and UM must be non-null.
                        var(status, changeTotalCost, changeTotalTax, message) = StoredProcedures.bspPOCBChgTotCost(
                            form.GetProperty("Co").GetValue<int>(), DateTime.Parse(form.GetProperty("Mth").Value.ToString()),
                            form.GetProperty("BatchId").GetValue<int>(), form.GetProperty("BatchSeq").GetValue<int>(), form.GetProperty("PO").Value.ToString(),
                            int.Parse(form.GetProperty("POItem").Value?.ToString() ?? "0"),
                            decimal.Parse(form.GetProperty("ChangeCurUnits").Value?.ToString() ?? "0"),
                            decimal.Parse(form.GetProperty("CurUnitCost").Value?.ToString() ?? "0"), form.GetProperty("UM").Value.ToString(),
                            decimal.Parse(form.GetProperty(120).Value?.ToString() ?? "0"), transaction);

                        if (status == 1)
                        {
                            return (false, message);
                        }

                        // Properties 143 and 106 both receive the total cost, and property 107
                        // receives the tax.
                        form.SetFormPropertyAndActivate(143, changeTotalCost, transaction);
                        form.SetFormPropertyAndActivate(106, changeTotalCost, transaction);
                        form.SetFormPropertyAndActivate(107, changeTotalTax, transaction);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return (false, ex.Message);
            }

            return (true, string.Empty);
        }

        private int GetNextPoItemNumber(string poNumber, int company, IDbTransaction tran)
        {
            // On a PO with no items, MAX returns NULL, which is treated as 0 so the first item is
            // number 1.
            var sql = "SELECT ISNULL(MAX(POItem), 0) + 1 FROM POIT WHERE POCo = @Co AND PO = @PO";

            // The query runs inside the caller's transaction, so it sees lines added earlier in
            // the same transaction.
            return tran.Connection.ExecuteScalar<int>(sql, new {co = company, po = poNumber}, tran);
        }

        /// <summary>
        /// Returns (false, null) without a query for a JObject token. A numeric token looks up that
        /// line's UM, OrigECM and KeyID, and the line exists when a row comes back.
        /// </summary>
        private (bool exist, POItemQueryResult) POItemExistsOnPO(string poNumber, int company, JToken poItem, IDbTransaction tran)
        {
            if (poItem is JObject)
            {
                return (false, null);
            }

            // A null token or a non-integer value throws here.
            var poItemNumber = poItem.Value<int>();
            var sql = @"
                        SELECT UM, OrigECM, KeyID FROM POIT WITH (NOLOCK) WHERE POCo=@POCo AND PO =@PO AND POItem=@POItem";

            // QuerySingleOrDefault returns null for no row and throws if the PO, company and item
            // match more than one row.
            var result = tran.Connection.QuerySingleOrDefault<POItemQueryResult>(sql, new {POCo = company, po = poNumber, poItem = poItemNumber}, tran);

            return (result != null, result);
        }

        private int MarkPoAsInUseAndGetNextPoChangeOrderNumber(int poCompany, string poNumber, int poItemNumber, int batchId, DateTime batchMonth,
            IDbTransaction trans)
        {
            var cnn = trans.Connection;

            var p = new DynamicParameters(new
            {
                POCo = poCompany,
                PO = poNumber,
                POItem = poItemNumber,
                BatchId = batchId,
                BatchMth = batchMonth,
                Source = "PO Change"
            });

            // @ItemType and @POItemExists are declared because the procedure returns them, but
            // only @POCONum is read.
            p.Add("@ItemType", dbType: DbType.Int32, direction: ParameterDirection.Output);
            p.Add("@POItemExists", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            p.Add("@POCONum", dbType: DbType.Int32, direction: ParameterDirection.Output);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            cnn.Execute("bspPOItemValForPOCB", p, trans, commandType: CommandType.StoredProcedure);

            var rCode = p.Get<int>("@rcode");
            if (rCode == 0)
            {
                return p.Get<int>("@POCONum");
            }

            var resultMessage = p.Get<string>("@msg");
            throw new Exception($"Error checking if the PO Item exists (PO: {poNumber} Item:{poItemNumber}): {resultMessage}");
        }

        /// <summary>
        /// Reads the company's default tax type from vspGetDefaultTaxType. It throws with the
        /// procedure message on a non-zero return code.
        /// </summary>
        private int GetDefaultTaxType(int company, IDbTransaction trans)
        {
            var cnn = trans.Connection;

            var p = new DynamicParameters(new {HQCo = company});

            p.Add("@TaxType", dbType: DbType.Int32, direction: ParameterDirection.Output);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            cnn.Execute("vspGetDefaultTaxType", p, trans, commandType: CommandType.StoredProcedure);

            var rCode = p.Get<int>("@rcode");
            if (rCode == 0)
            {
                return p.Get<int>("@TaxType");
            }

            var resultMessage = p.Get<string>("@msg");
            throw new Exception($"Error getting TaxType from Company {company}: {resultMessage}");
        }

        /// <summary>
        /// Inserts the PO line through vspPOAddItem and returns the new row's KeyID, read back by
        /// PO, company and item number.
        /// </summary>
        private long AddPoItem(AddPoItemRequest request, int? smCostType, IDbTransaction trans)
        {
            var cnn = trans.Connection;
            var sql = "vspPOAddItem";
            bool hasSmCostTypeParameter;

            // Asks the server for the procedure's parameter list only to learn whether it declares
            // @SMCostType. The command must run on a SqlConnection and SqlTransaction.
            using (var cmd = new System.Data.SqlClient.SqlCommand(sql, cnn as System.Data.SqlClient.SqlConnection, trans as System.Data.SqlClient.SqlTransaction))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(cmd);
                hasSmCostTypeParameter = cmd.Parameters.Contains("@SMCostType");
            }
            
            // A JSON round trip turns each public property of the request into a parameter named
            // after it. Example: poitem becomes @poitem.
            var p = new DynamicParameters(JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(request)));

            // @SMCostType is added only when the procedure declares it, so the call matches either
            // parameter list. A null smCostType is sent as a null Int32.
            if (hasSmCostTypeParameter)
            {
                p.Add("@SMCostType", smCostType,dbType: DbType.Int32, direction: ParameterDirection.Input);
            }


            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            cnn.Execute(sql, p, trans, commandType: CommandType.StoredProcedure);

            // A zero return code means the row was inserted. The KeyID query then uses the same
            // transaction so it can see the new row.
            var rCode = p.Get<int>("@rcode");
            if (rCode == 0)
            {
                var keyIdObj = cnn.ExecuteScalar<long?>("SELECT KeyID FROM POIT WHERE PO = @po AND POCo = @poco AND POItem = @poitem", new {po = request.po, poco = request.poco, poitem = request.poitem}, trans);

                if (keyIdObj == null)
                {
                    throw new Exception("Error getting KeyId for Po Item related Change Order to effect. PO: " + request.po + " Item: " + request.poitem);
                }

                return keyIdObj.Value;
            }

            var resultMessage = p.Get<string>("@msg");
            throw new Exception("Error inserting Po Item for the Change Order to effect. PO: " + request.po + " Item: " + request.poitem + " Error" + resultMessage);
        }

        /// <summary>
        /// Reads Taxable, Cost, PurchaseUM and CostECM from HQMT for the material, and throws when
        /// no row matches. The first tuple element is true when Taxable is "Y".
        /// </summary>
        private (bool success, string matlCost, string matlUm, string matlEcm) GetMaterialInfo(int materialGroup, string material, IDbTransaction tran)
        {
            var materialDetails = tran.Connection.QuerySingleOrDefault<dynamic>(
                "SELECT Taxable, Cost, PurchaseUM, CostECM FROM HQMT WITH (NOLOCK) WHERE MatlGroup = @materialGroup AND Material = @material",
                new {MaterialGroup = materialGroup, Material = material}, tran);


            if (materialDetails == null)
            {
                throw new Exception("Unable to find default material information for material " + material + ".");
            }

            var taxBoolToStr = materialDetails.Taxable == "Y";


            var cost = materialDetails.Cost.ToString();

            var purchaseUm = materialDetails.PurchaseUM.ToString();

            var costEcm = materialDetails.CostECM.ToString();

            return (taxBoolToStr, cost, purchaseUm, costEcm);
        }

        /// <summary>
        /// Gets the default job GL account from vspJCCAGlacctDfltForPO with override "N". A blank
        /// account throws with all lookup keys in the message, and the return code comes back with
        /// the account.
        /// </summary>
        private (int, string glAccount) GetGlAccountForJob(int jobCompany, string job, int phaseGroup, string phase, int? costType, IDbTransaction transaction)
        {
            var p = new DynamicParameters();
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            p.Add("@jcco", value: jobCompany, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@job", value: job, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@phasegroup", value: phaseGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@phase", value: phase, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@costtype", value: costType, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@override", value: "N", dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            p.Add("@GLOverride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
              
            transaction.Connection.Execute("vspJCCAGlacctDfltForPO", p, transaction, commandType: CommandType.StoredProcedure);
            var glAccount = p.Get<string>("@glacct");

            if (string.IsNullOrWhiteSpace(glAccount))
            {
                throw new Exception($"Unable to find default Job GL Account for JCCo: {jobCompany}, Job: {job}, PhaseGroup: {phaseGroup}, Phase: {phase}, CostType: {costType}");
            }

            return (p.Get<int>("@rcode"), glAccount);
        }

        /// <summary>
        /// Gets the default inventory GL account from bspINGlacctDflt for the company, location and
        /// material. It throws when the account comes back blank.
        /// </summary>
        private (int, string glAccount) GetGlAccountForInventory(int company, string location, int materialGroup, string material, IDbTransaction transaction)
        {
            var p = new DynamicParameters();
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            p.Add("@co", value: company, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@location", value: location, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@matlgroup", value: materialGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@material", value: material, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            p.Add("@overridegl", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            
            transaction.Connection.Execute("bspINGlacctDflt", p, transaction, commandType: CommandType.StoredProcedure);
            var glAccount = p.Get<string>("@glacct");

            if (string.IsNullOrWhiteSpace(glAccount))
            {
                throw new Exception($"Unable to get default Inventory GL Account for Company: {company}, Loc: {location}, MaterialGroup: {materialGroup}, Material: {material}");
            }
            
            return (p.Get<int>("@rcode"), glAccount);
        }
        
        /// <summary>
        /// Gets the default expense GL account from bspAPGlacctDflt for the given numbers and
        /// material. It throws when the account comes back blank.
        /// </summary>
        private (int, string glAccount) GetGlAccountForExpense(int vendorGroup, string vendor, int materialGroup, string material, IDbTransaction transaction)
        {
            var p = new DynamicParameters();
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            p.Add("@vendorgroup", value: vendorGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@vendor", value: vendor, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@matlgroup", value: materialGroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@material", value: material, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);

            transaction.Connection.Execute("bspAPGlacctDflt", p, transaction, commandType: CommandType.StoredProcedure);

            var glAccount = p.Get<string>("@glacct");

            if (string.IsNullOrWhiteSpace(glAccount))
            {
                throw new Exception($"Unable to get default Expense GL Account for VendorGroup: {vendorGroup}, Vendor: {vendor}, MaterialGroup: {materialGroup}, Material: {material}");
            }
            
            return (p.Get<int>("@rcode"), glAccount);
        }
    }
}
