/*
 * Adds and changes cost estimate lines on pending change order items by copying JSON entries into
 * a database-backed form and then saving it inside a caller-supplied transaction. Add and Change
 * each build a natural key, then copy entry values, budget and purchase details into the form,
 * then recalculate units, hours and costs. Save then checks the parent line, runs validation,
 * saves the form and calls a stored procedure that adds or updates the job phase cost type record.
 * The `_trackHours` field is filled while values load and read later by cost validation, so
 * loading must come before saving.
 */
namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using appd_change_orders._Models;
    using appd_change_orders._Validation;
    using company_parameters._DataAccess;
    using jc.v2.cost_types._DataAccess;
    using FluentValidation;
    using FluentValidation.Results;
    using FormTooling;
    using GnetLogger;
    using jc.v2.job_phases._DataAccess;
    using jc.v2.original_estimates._DataAccess;
    using Exceptions;
    using Newtonsoft.Json.Linq;
    using pend_change_orders;
    using pend_change_orders._Models;
    using pend_change_orders._DataAccess;
    using _DataAccess;
    using _Models;
    using pend_change_orders._Validation;
    using pm.v2.subcontract._DataAccess;

    /// <summary>
    /// Holds two validators and an original-estimate reader created once per instance, plus the
    /// cost type's hour-tracking flag from the most recent load.
    /// </summary>
    public class EstimateFormDataHandler
    {
        /// <summary>
        /// Numeric form property ids, used where the code addresses a property by id instead of by
        /// name.
        /// </summary>
        private const int ProjectPropertyId = 204;
        private const int PMCoPropertyId = 272;

        private readonly IValidation _estimateValidator;
        private readonly IValidator<EstimateCostsValidationModel> _estimateCostsValidator;
        private readonly OriginalEstimateData _originalEstimateData;
        private readonly ILogger _logger;
        /// <summary>
        /// Written by LoadFormValuesFromEntryObject and read by ValidateCosts; it stays null when
        /// no cost type row is found.
        /// </summary>
        private string _trackHours;

        public EstimateFormDataHandler(ILogger logger)
        {
            _estimateValidator = new EstimateValidation();
            _estimateCostsValidator = new EstimateCostsValidator();
            _originalEstimateData = new OriginalEstimateData();
            _logger = logger;
        }

        /// <summary>
        /// A null token adds nothing. Otherwise one form is created and reused for every entry, and
        /// each Add starts a new record on it.
        /// </summary>
        public void AddMany(JToken estimatesPurchaseDetails, IDbTransaction transaction)
        {
            if (estimatesPurchaseDetails != null)
            {
                var form = CreateForm(transaction);

                foreach (var entryObject in estimatesPurchaseDetails)
                {
                    Add(form, entryObject, transaction);
                }
            }
        }

        /// <summary>
        /// Starts a new record on the form, activates the key columns, loads entry values, fills
        /// defaults and saves. It returns the key read back from the saved row.
        /// </summary>
        public PcoLineEstimateKey Add(
            FormTooling.Form form,
            JToken entryObject,
            IDbTransaction transaction)
        {
            form.Add(transaction);

            // These key columns are activated before the natural-key values are written, so the
            // writes below have active properties to fill.
            form.ActivateFormProperties(
                new List<string>
                {
                    "PMCo",
                    "Project",
                    "PCOType",
                    "PCO",
                    "PCOItem",
                    "ACO",
                    "ACOItem",
                    "PhaseGroup"
                });

            FormNaturalKey.SetNaturalKeyProperties(form, entryObject, transaction);

            // A missing key field reads as its type default, so an absent PhaseGroup gives 0. That
            // 0 is replaced with the company's phase group during loading.
            var naturalKey = GetNaturalKey(entryObject);

            // POSLTypeDetails.__Type names the purchase kind; HandlerPCOType and SetDefaultValues
            // compare it with "SL" and "PO". A missing value becomes an empty string, which
            // matches neither.
            var poslType = entryObject["POSLTypeDetails"]?["__Type"]?.Value<string>() ?? string.Empty;

            LoadFormValuesFromEntryObject(
                form,
                entryObject,
                transaction,
                naturalKey,
                poslType);

            // Runs after the load, so a default only fills a property that neither the entry nor
            // the calculation set. CalculateEstimate therefore sees UM only as the entry supplied
            // it.
            SetDefaultValues(
                transaction,
                form,
                naturalKey,
                poslType);

            var savedNaturalKey = Save(form, entryObject, naturalKey, transaction);

            // Loading may have replaced a zero PhaseGroup on the key object, and this writes the
            // resolved value back into the caller's entry.
            entryObject["PhaseGroup"] = naturalKey.PhaseGroup;

            return savedNaturalKey;
        }

        /// <summary>
        /// Unlike Add, this path loads an existing record and skips SetDefaultValues. Its natural
        /// key comes from the stored row or the entry's __key, not from the entry body.
        /// </summary>
        public PcoLineEstimateKey Change(FormTooling.Form form, JToken entryObject, IDbTransaction transaction)
        {
            var (keyId, originalPcoLineEstimate) = GetOriginalPcoLineEstimate(entryObject, transaction);

            form.Load(keyId, transaction);

            var naturalKey = GetNaturalKey(originalPcoLineEstimate);

            var poslType = entryObject["POSLTypeDetails"]?["__Type"]?.Value<string>() ?? string.Empty;

            LoadFormValuesFromEntryObject(
                form,
                entryObject,
                transaction,
                naturalKey,
                poslType);

            return Save(form, entryObject, naturalKey, transaction);
        }

        /// <summary>
        /// Checks run in this order: the parent PCO line must exist and not be approved, then the
        /// entry and the calculated costs must pass validation. Only then is the form saved and the
        /// job phase cost record updated.
        /// </summary>
        private PcoLineEstimateKey Save(FormTooling.Form form, JToken entryObject, PcoLineEstimateKey naturalKey, IDbTransaction transaction)
        {
            var pcoLine = PcoLinesData.GetLineByNaturalKey(
                naturalKey,
                transaction);

            if (pcoLine == null)
            {
                throw new ActionErrorException(
                    "LineItems",
                    "No line item was found for the key parameters.");
            }

            // An approved item is refused, so its estimates cannot be changed through this
            // handler.
            if (pcoLine["Approved"]?.ToString() == "Y")
            {
                throw new ActionErrorException(
                    "Status",
                    "This pending change order item is approved.");
            }

            Validate(entryObject);

            // Relies on `_trackHours` set by the preceding load for this same entry.
            ValidateCosts(form);

            // UM and the active flag are read from the form before the save, because the stored
            // procedure below needs them.
            var um = form.GetProperty("UM").Value.ToString();

            // An explicit __ActiveJCCH on the entry wins. Otherwise the ActiveYN of the matching
            // original estimate is used, and if neither exists the procedure receives "Y".
            var activeJCCH = entryObject["__ActiveJCCH"]?.Value<string>()
                             ?? _originalEstimateData.GetOriginalEstimate(
                                     form.GetProperty("PMCo").Value.ToString(),
                                     form.GetProperty("Project").Value.ToString(),
                                     int.Parse(form.GetProperty("PhaseGroup").Value.ToString()),
                                     form.GetProperty("Phase").Value.ToString(),
                                     int.Parse(form.GetProperty("CostType").Value.ToString()),
                                     transaction)
                                 ?["ActiveYN"]?.Value<string>();

            // Save failures are turned into an action error, and no cost record is touched.
            var (saveSuccess, saveResult, saveErrors) = form.Save(transaction);

            if (!saveSuccess)
            {
                throw new ActionErrorException(saveErrors.ConvertToActionErrorResponse());
            }

            // Runs on the same transaction after the form save, so a failure here throws and
            // leaves rollback to the caller.
            RunJobPhaseOriginalEstimateProcedure(
                transaction,
                naturalKey,
                um,
                activeJCCH ?? "Y",
                pcoLine);

            // SingleOrDefault expects at most one saved row; more than one throws
            // InvalidOperationException.
            var newKey = saveResult.SingleOrDefault();

            return new PcoLineEstimateKey
            {
                PMCo = int.Parse(newKey["PMCo"].ToString()),
                Project = newKey["Project"].ToString(),
                PCOType = newKey["PCOType"].ToString(),
                PCO = newKey["PCO"].ToString(),
                PCOItem = newKey["PCOItem"].ToString(),
                CostType = int.Parse(newKey["CostType"].ToString()),
                PhaseGroup = int.Parse(newKey["PhaseGroup"].ToString()),
                Phase = newKey["Phase"].ToString(),
                KeyID = long.Parse(newKey["KeyID"].ToString())
            };
        }

        /// <summary>
        /// The cast requires the entry to be a JSON object; any other token throws
        /// InvalidCastException.
        /// </summary>
        private void Validate(JToken entryObject)
        {
            _estimateValidator.Validate(new EstimateValidationObject
            {
                EntryObject = (JObject)entryObject
            });
        }

        /// <summary>
        /// Builds a model from the calculated form values and throws every validator error together
        /// as one action error.
        /// </summary>
        private void ValidateCosts(FormTooling.Form form)
        {
            // A null value counts as 0. A value that isn't numeric throws FormatException from
            // decimal.Parse.
            decimal GetDecimal(string fieldName) => 
                decimal.Parse(form.GetProperty(fieldName).Value?.ToString() ?? "0");

            var validationModel = new EstimateCostsValidationModel
            {
                TrackHours = _trackHours == "Y",
                EstCost = GetDecimal("EstCost"),
                HourCost = GetDecimal("HourCost"),
                EstHours = GetDecimal("EstHours"),
                UnitCost = GetDecimal("UnitCost"),
                EstUnits = GetDecimal("EstUnits"),
                UnitHours = GetDecimal("UnitHours"),
                UM = form.GetProperty("UM").Value?.ToString()
            };

            var validationResult = _estimateCostsValidator.Validate(validationModel);

            if (!validationResult.IsValid)
            {
                throw new ActionErrorException(validationResult.Errors);
            }
        }
        
        /// <summary>
        /// Resolves the phase group, copies entry and custom fields into the form, applies budget
        /// and purchase details, then recalculates the estimate from the PCO's pricing method.
        /// </summary>
        private void LoadFormValuesFromEntryObject(
            FormTooling.Form form,
            JToken entryObject,
            IDbTransaction transaction,
            PcoLineEstimateKey naturalKey,
            string poslType)
        {
            var pmcoProperties = new CompanyParameterData().GetPMCoPropertiesByCompany(naturalKey.PMCo, transaction);

            // A zero phase group means the entry gave none, so the company's phase group fills it.
            // The key object is changed in place, and later steps and the caller see the new
            // value.
            if (naturalKey.PhaseGroup == 0)
            {
                naturalKey.PhaseGroup = pmcoProperties["PhaseGroup"].Value<int>();
            }

            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            // Project is written again by id after the bulk copy, so the key's project replaces
            // any Project value in the entry.
            form.SetFormPropertyAndActivate(ProjectPropertyId, naturalKey.Project, transaction);

            var customFields = entryObject["__custom_fields"];

            // Custom fields apply only when __custom_fields is a JSON object; any other shape is
            // ignored.
            if (customFields is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            var pendChangeOrder = PcoData.GetPendingChangeOrderByNaturalKey(naturalKey, transaction);

            HandlerPCOType(
                form,
                poslType,
                entryObject,
                transaction,
                naturalKey,
                pmcoProperties,
                pendChangeOrder);

            // The cost type's TrackHours flag is kept on the instance for ValidateCosts and passed
            // straight to the calculation.
            _trackHours = new CostTypeData()
                .GetCostTypeByNaturalKey(naturalKey.PhaseGroup, naturalKey.CostType, transaction)?
                ["TrackHours"]
                .Value<string>();

            // Throws if the pending change order has no PricingMethod, because Value is called on
            // a null token.
            CalculateEstimate(form, pendChangeOrder["PricingMethod"].Value<string>(), _trackHours, transaction);
        }

        /// <summary>
        /// Copies budget details when the PCO has BudgetType "Y". Copies purchase details only when
        /// the PCO's SubType or POType flag matches the entry's SL or PO kind.
        /// </summary>
        private void HandlerPCOType(
            FormTooling.Form form,
            string poslType,
            JToken entryObject,
            IDbTransaction transaction,
            PcoLineEstimateKey naturalKey,
            JObject pmcoProperties,
            JObject pendChangeOrder)
        {
            if (entryObject["BudgetTypeDetails"] != null && pendChangeOrder["BudgetType"] != null && 
                pendChangeOrder["BudgetType"].Value<string>().Equals("Y"))
            {
                form.SetFormPropertiesAndActivateFromJToken(entryObject["BudgetTypeDetails"], transaction);
            }

            var subType = pendChangeOrder["SubType"]?.Value<string>();

            var poType = pendChangeOrder["POType"]?.Value<string>();

            var posl = entryObject.SelectToken("POSLTypeDetails");

            // VendorGroup comes from the company parameters whenever the form has none, even for
            // entries without purchase details.
            form.ApplyDefaultValueIfNotSet("VendorGroup", pmcoProperties["VendorGroup"], transaction);

            if (posl != null)
            {
                // SubType "Y" pairs only with kind "SL", and POType "Y" pairs only with kind "PO".
                // For example, a PO entry on a PCO with only SubType "Y" copies no purchase
                // details.
                if ((subType != null && subType.Equals("Y") && poslType != null && poslType.Equals("SL")) ||
                    (poType != null && poType.Equals("Y") && poslType != null && poslType.Equals("PO")))
                {
                    // The vendor must parse as an integer; a missing or non-numeric value stops
                    // the add with an error on Vendor.
                    if (!int.TryParse(posl.SelectToken("Vendor")?.ToString(), out int vendor))
                    {
                        throw new ActionErrorException("Vendor", "When Subtype or POType value is Y, Vendor should be informed.");
                    }

                    var poslItem = posl.SelectToken("POSLItem")?.ToString();
                    
                    form.SetFormPropertiesAndActivateFromJToken(entryObject["POSLTypeDetails"], transaction);
                    // PMCo is set after the purchase details are copied, so the key's company
                    // replaces any PMCo those details carried.
                    form.SetProperty(PMCoPropertyId, naturalKey.PMCo, transaction);

                    if (poslType.Equals("SL"))
                    {
                        var subcontract = posl.SelectToken("Subcontract")?.ToString();
                        var createSL = posl.SelectToken("CreateSL")?.ToString() ?? "N";
                        // A subcontract number and item are generated only when CreateSL is "Y"; a
                        // missing CreateSL counts as "N".
                        if (createSL == "Y")
                        {
                            var (subcontractValue, resultCode, resultMessage) = 
                                StoredProcedures.vspPMSLGetNextSLVal(
                                    naturalKey.PMCo,
                                    naturalKey.Project,
                                    vendor,
                                    createSL,
                                    subcontract,
                                    transaction.Connection,
                                    transaction);

                            // A non-zero result code aborts the entry, and the procedure's message
                            // becomes the error on Subcontract.
                            if (resultCode != 0)
                            {
                                throw new ActionErrorException("Subcontract", resultMessage);
                            }

                            // A blank POSLItem in the entry is replaced by the next item number
                            // for this key.
                            if (string.IsNullOrEmpty(poslItem))
                            {
                                poslItem = PcoLineEstimateData.GetNextPOSLItem(
                                    naturalKey,
                                    transaction);
                            }

                            // Both generated values are applied only as defaults, so values
                            // already on the form are kept.
                            form.ApplyDefaultValueIfNotSet("Subcontract", subcontractValue, transaction);
                            form.ApplyDefaultValueIfNotSet("POSLItem", poslItem, transaction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds or updates the job phase cost type record for the key. It passes the phase
        /// description, the line's contract item, the UM and the active flag along with fixed flag
        /// arguments.
        /// </summary>
        private void RunJobPhaseOriginalEstimateProcedure(
            IDbTransaction transaction,
            PcoLineEstimateKey naturalKey,
            string um,
            string activeJCCH,
            JObject line)
        {
            var phaseData = new JobPhaseData().GetJobPhase(
                    naturalKey.PMCo,
                    naturalKey.Project,
                    naturalKey.PhaseGroup,
                    naturalKey.Phase,
                    transaction)
                ?["Description"]?.Value<string>();

            // A PCO line without ContractItem passes null to the procedure.
            var contractItem = line["ContractItem"] != null ? line["ContractItem"].Value<string>() : null;

            var (exitCode, message) = StoredProcedures.bspPMJCCHAddUpdate(
                naturalKey.PMCo,
                naturalKey.Project,
                naturalKey.PhaseGroup,
                naturalKey.Phase,
                naturalKey.CostType,
                contractItem,
                phaseData,
                um,
                activeJCCH,
                "C",
                "N",
                "N",
                "N",
                transaction.Connection,
                transaction);

            // A non-zero exit code becomes an error on Phase with the procedure's message.
            if(exitCode != 0)
            {
                throw new ActionErrorException("Phase", message);
            }
        }

        /// <summary>
        /// A missing property gives the type default (0 for ints, null for strings); present values
        /// are converted with Value&lt;T&gt;.
        /// </summary>
        private static PcoLineEstimateKey GetNaturalKey(JToken entryObject) =>
            new PcoLineEstimateKey
            {
                PMCo = GetKeyValue<int>("PMCo", entryObject),
                Project = GetKeyValue<string>("Project", entryObject),
                PCOType = GetKeyValue<string>("PCOType", entryObject),
                PCO = GetKeyValue<string>("PCO", entryObject),
                PCOItem = GetKeyValue<string>("PCOItem", entryObject),
                PhaseGroup = GetKeyValue<int>("PhaseGroup", entryObject),
                Phase = GetKeyValue<string>("Phase", entryObject),
                CostType = GetKeyValue<int>("CostType", entryObject)
            };

        /// <summary>
        /// Recomputes cost, hours and units from the form values and writes all six fields back.
        /// Unit pricing is kept only when the pricing method is "U", and UnitHours is always
        /// derived, never taken from the input.
        /// </summary>
        private void CalculateEstimate(FormTooling.Form form, string pricingMethod, string trackHours, IDbTransaction transaction)
        {
            decimal GetDecimal(string fieldName)
            {
                if (form.GetProperty(fieldName).Value == null)
                {
                    return 0;
                }

                return decimal.Parse(form.GetProperty(fieldName).Value.ToString());
            }

            var estUnits = GetDecimal("EstUnits");
            var estCost = GetDecimal("EstCost");
            var estHours = GetDecimal("EstHours");
            var hourCost = GetDecimal("HourCost");
            decimal unitHours = 0;
            var unitCost = GetDecimal("UnitCost");

            // Only an exact "N" clears the hour values; a null flag from a missing cost type
            // leaves them unchanged.
            if (trackHours == "N")
            {
                hourCost = 0;
                estHours = 0;
            }

            if (pricingMethod == "U")
            {
                var purchaseUM = form.GetProperty("PurchaseUM").Value;

                // A lump-sum purchase UM zeroes purchase units and unit cost on the form.
                if (purchaseUM != null && purchaseUM.ToString() == "LS")
                {
                    form.SetFormPropertyAndActivate("PurchaseUnits", 0, transaction);
                    form.SetFormPropertyAndActivate("PurchaseUnitCost", 0, transaction);
                }

                var um = form.GetProperty("UM").Value;

                // A lump-sum UM drops unit pricing, so cost can then come only from hours or the
                // value as entered.
                if (um != null && um.ToString() == "LS")
                {
                    unitCost = 0;
                    estUnits = 0;
                }

                // Derives unit cost when only a total was given, e.g. EstCost 500 over EstUnits 10
                // gives UnitCost 50.
                if (estUnits > 0 && estCost > 0 && unitCost == 0)
                {
                    unitCost = estCost / estUnits;
                }
            }
            else
            {
                // Any pricing method other than "U" removes unit pricing entirely.
                unitCost = 0;
                estUnits = 0;
            }

            // Unit pricing wins over hourly pricing. For example, 10 units at 50 sets EstCost to
            // 500, and 20 EstHours then gives UnitHours 2.
            if (estUnits > 0 && unitCost > 0)
            {
                estCost = estUnits * unitCost;

                if (estHours > 0)
                {
                    unitHours = estHours / estUnits;
                }
            }
            else if (estHours > 0 && hourCost > 0)
            {
                // Hourly pricing applies only when unit pricing didn't, e.g. 8 hours at 40 gives
                // EstCost 320. Units are usually zero on this path, so UnitHours stays 0.
                estCost = estHours * hourCost;
                if (estUnits > 0)
                {
                    unitHours = estHours / estUnits;
                    unitCost = hourCost * unitHours;
                }
            }

            // Every field is written and activated even when unchanged, so the save includes the
            // recalculated set.
            form.SetFormPropertyAndActivate("EstCost", estCost, transaction);
            form.SetFormPropertyAndActivate("EstHours", estHours, transaction);
            form.SetFormPropertyAndActivate("EstUnits", estUnits, transaction);
            form.SetFormPropertyAndActivate("HourCost", hourCost, transaction);
            form.SetFormPropertyAndActivate("UnitCost", unitCost, transaction);
            form.SetFormPropertyAndActivate("UnitHours", unitHours, transaction);
        }

        /// <summary>
        /// Fills missing Add-path values. SubCO must be defaulted before the PurchaseUM check
        /// because that check reads SubCO.
        /// </summary>
        private void SetDefaultValues(IDbTransaction transaction, FormTooling.Form form, PcoLineEstimateKey naturalKey, string poslType)
        {
            // The project is written by id unconditionally, not as a default.
            form.SetProperty(ProjectPropertyId, naturalKey.Project, transaction);

            form.ApplyDefaultValueIfNotSet("PhaseGroup", naturalKey.PhaseGroup, transaction);
            form.ApplyDefaultValueIfNotSet("SendYN", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CreateSL", "N", transaction);
            form.ApplyDefaultValueIfNotSet("ECM", "E", transaction);
            form.ApplyDefaultValueIfNotSet("PurchaseUnits", 0, transaction);
            form.ApplyDefaultValueIfNotSet("PurchaseUnitCost", 0, transaction);

            // SubCO defaults to the company's APCo, and only for estimates that already carry a
            // subcontract.
            if (form.GetProperty("Subcontract").Value != null)
            {
                form.ApplyDefaultValueIfNotSet(
                    "SubCO",
                    () =>
                        new CompanyParameterData()
                            .GetPMCoPropertiesByCompany(int.Parse(form.GetProperty("PMCo").Value.ToString()), transaction)["APCo"]
                            .Value<int>(),
                    transaction);
            }

            // PurchaseUM is looked up only for SL entries that have company, subcontract and item.
            // When no subcontract row is found the delegate returns null.
            if (poslType == "SL" && form.GetProperty("SubCO").Value != null && form.GetProperty("Subcontract").Value != null && form.GetProperty("POSLItem").Value != null)
            {
                form.ApplyDefaultValueIfNotSet(
                    "PurchaseUM",
                    () =>
                    {
                        var subcontract = new SubContractData().GetSubContract(
                            int.Parse(form.GetProperty("SubCO").Value.ToString()),
                            form.GetProperty("Subcontract").Value.ToString(),
                            form.GetProperty("POSLItem").Value.ToString(),
                            transaction);

                        if (subcontract == null)
                        {
                            return null;
                        }

                        return subcontract["UM"].ToString();
                    }, 
                    transaction);
            }

            // UM defaults to the matching original estimate's UM, and falls back to "LS" when no
            // estimate or UM is found.
            form.ApplyDefaultValueIfNotSet(
                "UM",
                () =>
                    _originalEstimateData
                        .GetOriginalEstimate(
                            form.GetProperty("PMCo").Value.ToString(),
                            form.GetProperty("Project").Value.ToString(),
                            int.Parse(form.GetProperty("PhaseGroup").Value.ToString()),
                            form.GetProperty("Phase").Value.ToString(),
                            int.Parse(form.GetProperty("CostType").Value.ToString()),
                            transaction)
                        ?["UM"]?.Value<string>() ?? "LS",
                transaction);
        }

        /// <summary>
        /// Finds the stored record id for a change and returns it with a token holding natural-key
        /// fields. Lookup by KeyID is preferred, and the natural key in __key is the fallback.
        /// </summary>
        private (long KeyId, JObject OriginalEstimate) GetOriginalPcoLineEstimate(JToken estimatePurchaseDetail, IDbTransaction transaction)
        {
            long? keyId;
            JObject line;

            // With a KeyID the stored row is loaded by id and its fields supply the natural key.
            if (estimatePurchaseDetail["__key"]["KeyID"] != null)
            {
                keyId = estimatePurchaseDetail["__key"]["KeyID"].Value<long>();
                line = PcoLineEstimateData.GetPCOLineEstimate(keyId.Value, transaction);
            }
            else
            {
                // Without a KeyID, the __key object itself is returned as the source of the
                // natural key.
                line = (JObject)estimatePurchaseDetail["__key"];

                // The lookup takes PhaseGroup from the company parameters, not from __key.
                var pmcoProperties = new CompanyParameterData().GetPMCoPropertiesByCompany(
                    estimatePurchaseDetail["__key"]["PMCo"].Value<int>(),
                    transaction);
            
                var user = PcoLineEstimateData.GetPCOLineEstimate(
                    new PcoLineEstimateKey
                    {
                        PMCo = estimatePurchaseDetail["__key"]["PMCo"].Value<int>(),
                        Project = estimatePurchaseDetail["__key"]["Project"].Value<string>(),
                        PCOType = estimatePurchaseDetail["__key"]["PCOType"].Value<string>(),
                        PCO = estimatePurchaseDetail["__key"]["PCO"].Value<string>(),
                        PCOItem = estimatePurchaseDetail["__key"]["PCOItem"].Value<string>(),
                        PhaseGroup = pmcoProperties["PhaseGroup"].Value<int>(),
                        Phase = estimatePurchaseDetail["__key"]["Phase"].Value<string>(),
                        CostType = estimatePurchaseDetail["__key"]["CostType"].Value<int>()
                    },
                    transaction);

                if (user == null)
                {
                    throw new KeyNotFoundException();
                }

                keyId = user?["KeyID"]?.Value<long>();

                // A missing or zero KeyID is treated as not found.
                if (!keyId.HasValue || keyId == 0)
                {
                    throw new KeyNotFoundException();
                }
            }

            // Covers a KeyID whose row no longer exists, and a __key that is not a JSON object.
            if (line == null)
            {
                throw new KeyNotFoundException();
            }

            return (keyId.Value, line);
        }

        /// <summary>
        /// Loads the PMPCOSItemsDetail form definition on the given transaction; Add and AddMany
        /// use it.
        /// </summary>
        public FormTooling.Form CreateForm(IDbTransaction transaction) =>
            FormFactory.LoadForm<FormTooling.Form>(
                "PMPCOSItemsDetail",
                transaction,
                "PMCo");
        
        /// <summary>
        /// Checks for the property first, so a missing field returns default(T) instead of
        /// throwing.
        /// </summary>
        private static T GetKeyValue<T>(string propertyName, JToken entryObject) => 
            entryObject[propertyName] != null ? entryObject[propertyName].Value<T>() : default;
    }
}
