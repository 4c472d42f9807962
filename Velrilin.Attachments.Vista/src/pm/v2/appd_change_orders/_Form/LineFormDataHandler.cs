/*
 * Creates and updates approved change order lines by filling a form loaded from "PMACOSItems" and
 * saving it inside the caller's transaction. Add and Change share one pipeline: copy JSON values
 * onto the form, fill defaults, work out ApprovedAmt, then Save. Save validates against the parent
 * change order header and returns the stored line's key. Add also handles two line types:
 * PCO_Related lines first take their values from a pending change order line, and ACO_Only lines
 * then save their nested estimate details with the new line's key. Later steps read form values
 * set by earlier ones, so the order of calls within Add and Change matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FluentValidation;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.company_parameters._DataAccess;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.jc.v2.jobs;
using IValidator = FluentValidation.IValidator;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form
{
    public class LineFormDataHandler
    {
        /// <summary>
        /// Form property sequence read by ApplyDefaultUMIfNotSet after the active record has been
        /// validated.
        /// </summary>
        private const int JCCI_UM_SEQ = 124;
        /// <summary>
        /// Used only to look up the project's Contract when the line does not supply one.
        /// </summary>
        private readonly jc.v2.jobs.DataReader _projectDataReader;
        /// <summary>
        /// Saves the EstimateDetails of ACO_Only lines after the line itself has been saved.
        /// </summary>
        private readonly EstimateFormDataHandler _estimateHandler;
        /// <summary>
        /// Run by Validate just before each save; any failure stops the save with an
        /// ActionErrorException.
        /// </summary>
        private readonly IValidator<AcoLineValidationModel> _itemValidation;
        
        public LineFormDataHandler(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _projectDataReader = new jc.v2.jobs.DataReader(systemConfig, logger);
            _itemValidation = new AcoLineValidator();
            _estimateHandler = new EstimateFormDataHandler();
        }

        /// <summary>
        /// Each call loads a new form bound to the given transaction, so forms must not be reused
        /// across transactions.
        /// </summary>
        public Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PMACOSItems", transaction, "PMCo", new Dictionary<int, string>{ [102] = "Project", [103] = "ACO" });
        }

        /// <summary>
        /// Does nothing when entryObject or its LineItems is null. Otherwise one form is loaded and
        /// reused for every line, and Add starts a new record on it each time. Each line is wrapped
        /// with the header's PMCo, Project and ACO, which gives Add the shape it expects: header
        /// keys at the top and line fields under "LineItem".
        /// </summary>
        public void AddMany(JToken entryObject, IDbTransaction transaction)
        {
            if (entryObject?["LineItems"] != null)
            {
                var form = CreateForm(transaction);
                foreach (var lineData in entryObject["LineItems"])
                {
                    var lineDataObject = new JObject
                    {
                        ["PMCo"] = entryObject["PMCo"],
                        ["Project"] = entryObject["Project"],
                        ["ACO"] = entryObject["ACO"],
                        ["LineItem"] = lineData
                    };
                    
                    Add(form, lineDataObject, transaction);
                }
            }
        }

        /// <summary>
        /// Expects entryObject to hold PMCo, Project and ACO at the top level and the line under
        /// "LineItem", with a "__LineItemType" value. Any type other than PCO_Related or ACO_Only
        /// is only set and saved, with no extra steps.
        /// </summary>
        public AcoLineKey Add(Form form, JToken entryObject, IDbTransaction transaction)
        {
            form.Add(transaction);
            
            // The key properties are activated first so that the lookups and defaults below can
            // read them.
            form.ActivateFormProperties(new [] { "PMCo", "Project", "ACO", "ACOItem" });
            
            // PCO values are copied before the caller's values, so any field the caller also sends
            // overrides the value copied from the PCO line.
            if (entryObject["LineItem"]["__LineItemType"].Value<string>() == "PCO_Related") SetPCOValues(form, entryObject, transaction);
            
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            form.SetFormPropertiesAndActivateFromJToken(entryObject["LineItem"], transaction);
            var customFields = entryObject["LineItem"]["__custom_fields"];
            
            if (customFields is JObject) form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            
            // Defaults come after every supplied value because ApplyDefaultValueIfNotSet only
            // fills properties that are still unset.
            SetDefaultValues(form, entryObject, transaction);

            var isAcoOnlyType = entryObject["LineItem"]["__LineItemType"].Value<string>() == "ACO_Only";
            var acoHeader  = GetAco(entryObject, transaction);
            // This must run before the amount is worked out: an LS line has Units and UnitPrice
            // set to 0, so ApprovedAmt cannot be computed from them and keeps its current value.
            SetUnitsUnitPriceAsZeroIfUmEqualsLS(form, transaction);
            var approvedAmtValue = GetApprovedAmtValue(form, false, acoHeader, transaction);
            form.SetFormPropertyAndActivate("ApprovedAmt", approvedAmtValue, transaction);
            
            var savedEntryRecord = Save(form, entryObject, transaction, acoHeader);
            
            // Estimates are stamped and saved only after Save, because ACOItem may have been
            // generated during defaulting and is only final in the saved key.
            if (isAcoOnlyType) {
                UpdateNestedObjects(entryObject["LineItem"], savedEntryRecord);
                AddEstimates(entryObject["LineItem"], transaction);
            }
            
            return savedEntryRecord;
        }

        /// <summary>
        /// Compares the UM text exactly, so a value such as "ls" or "LS " does not match. Calling
        /// Value.ToString() assumes UM has already been given a value, for example by
        /// ApplyDefaultUMIfNotSet.
        /// </summary>
        private void SetUnitsUnitPriceAsZeroIfUmEqualsLS(Form form, IDbTransaction transaction)
        {
            if (form.GetProperty("UM").Value.ToString() == "LS")
            {
                form.SetFormPropertyAndActivate("Units", 0, transaction);
                form.SetFormPropertyAndActivate("UnitPrice", 0, transaction);
            }
        }

        /// <summary>
        /// Needs PCOType, PCO and PCOItem under LineItem. If any of them is missing or empty, this
        /// throws before any lookup runs.
        /// </summary>
        private static void SetPCOValues(Form form, JToken entryObject, IDbTransaction transaction)
        {
            void Validate (string fieldName)
            {
                if (string.IsNullOrEmpty(entryObject["LineItem"][fieldName]?.ToString()))
                    throw new ActionErrorException(fieldName, $"{fieldName} Required for PCO_Related Lines");
            }

            Validate("PCOType");
            Validate("PCO");
            Validate("PCOItem");
            
            var pcoLine = PcoLinesData.GetLineByNaturalKey(new PcoLineKey
            {
                PMCo = entryObject["PMCo"].Value<int>(),
                Project = entryObject["Project"].Value<string>(),
                PCOType = entryObject["LineItem"]["PCOType"].Value<string>(),
                PCO = entryObject["LineItem"]["PCO"].Value<string>(),
                PCOItem = entryObject["LineItem"]["PCOItem"].Value<string>()
            }, transaction);
            
            // A missing PCO line stops the whole add with an error that names all five key fields.
            if (pcoLine == null) throw new ActionErrorException("PMCo/Project/PCOType/PCO/PCOItem", "PCO Item not found.");

            // The caller's ContractItem wins; the PCO line's ContractItem is used only when the
            // caller's is absent or empty.
            if (string.IsNullOrEmpty(entryObject["LineItem"]["ContractItem"]?.ToString())) entryObject["LineItem"]["ContractItem"] = pcoLine["ContractItem"]; 

            // Empty-string attributes are removed so they do not blank out form properties.
            // ACOItem, KeyID, Status and Approved are removed so the approved line keeps its own
            // identity and approval state and does not take them from the pending line.
            pcoLine.Properties().Where(attr => attr.Value.ToString() == "").ToList().ForEach(attr => attr.Remove());
            pcoLine.Remove("ACOItem");
            pcoLine.Remove("KeyID");
            pcoLine.Remove("Status");
            pcoLine.Remove("Approved");

            form.SetFormPropertiesAndActivateFromJToken(pcoLine, transaction);
        }

        /// <summary>
        /// Unlike Add, entryObject here is the line itself at the top level, with an optional
        /// "__key" object that identifies which stored line to update.
        /// </summary>
        public AcoLineKey Change(Form form, JObject entryObject, IDbTransaction transaction)
        {
            var (id, originalItem) = GetOriginalACOLine(entryObject, transaction);
            
            void UpdateEntryObjForValidation (string fieldName)
            {
                // A ContractItem that is missing or empty is replaced by the stored value, or
                // by 0 when the stored one is empty, so validation always has a value to check.
                if (string.IsNullOrEmpty(entryObject[fieldName]?.ToString()))
                {
                    if (originalItem[fieldName] != null && !string.IsNullOrEmpty(originalItem[fieldName].ToString()))
                    {
                        entryObject[fieldName] = originalItem[fieldName].Value<string>();
                        return;
                    }
                    
                    entryObject[fieldName] = 0;
                }
            }
            
            // The stored line may come from the pending change order fallback in
            // GetOriginalACOLine. Without an ACO value it is not an approved line, so the update
            // is refused.
            if (string.IsNullOrEmpty(originalItem["ACO"]?.ToString())) throw new ActionErrorException("__key", "Change Order Line not found for update");
            
            // Loading by KeyID replaces the form's values with the stored record. Values from
            // entryObject set after this override only the fields the caller sends.
            form.Load(id, transaction);
            UpdateEntryObjForValidation("ContractItem");
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            var customFields = entryObject["__custom_fields"];
            
            if (customFields is JObject) form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            
            // The header is looked up from the loaded form and not from entryObject, because an
            // update may leave PMCo, Project or ACO out of its payload.
            var acoHeader = GetAco(new AcoKey
            {
                ACO = form.GetProperty("ACO").Value.ToString(),
                PMCo = form.GetProperty("PMCo").GetIntValue(),
                Project = form.GetProperty("Project").Value.ToString()
            }, transaction);
            
            SetUnitsUnitPriceAsZeroIfUmEqualsLS(form, transaction);
            var approvedAmtValue = GetApprovedAmtValue(form, false, acoHeader, transaction);
            form.SetFormPropertyAndActivate("ApprovedAmt", approvedAmtValue, transaction);
            
            var savedEntryRecord = Save(form, entryObject, transaction, acoHeader);
            
            return savedEntryRecord;
        }

        /// <summary>
        /// Keeps a positive ApprovedAmt the caller already set. The amount is derived only when the
        /// current amount is zero or negative and the header's IntExt is "E". For example, with
        /// Units 4 and UnitPrice 12.50 the result is 50.00. If either Units or UnitPrice is 0, the
        /// current amount is returned unless isPcoRelated is true, in which case the amount comes
        /// from the matching PCO line.
        /// </summary>
        private decimal GetApprovedAmtValue(Form form, bool isPcoRelated, JObject acoHeader, IDbTransaction transaction)
        {
            // A null property value is parsed as "0"; any other text that is not a decimal number
            // makes decimal.Parse throw.
            decimal unitsInputValue = decimal.Parse(form.GetProperty("Units").Value?.ToString() ?? "0");
            decimal unitPriceInputValue = decimal.Parse(form.GetProperty("UnitPrice").Value?.ToString() ?? "0");
            
            bool FieldHasInput (decimal field) => field > 0;
            decimal CalculateApprovedAmt() => unitsInputValue * unitPriceInputValue;
            bool CanApprovedAmtHaveValue() => acoHeader["IntExt"].Value<string>() == "E";
            
            var currentAmt = decimal.Parse(form.GetProperty("ApprovedAmt").Value?.ToString() ?? "0");
            
            if (!FieldHasInput(currentAmt) && CanApprovedAmtHaveValue())
            {
                if (FieldHasInput(unitsInputValue) && FieldHasInput(unitPriceInputValue)) return CalculateApprovedAmt();
            
                if (isPcoRelated) return LineItemsDataAccess.GetApprovedAmtFromPCO(new PcoLineKey
                {
                    PMCo = form.GetProperty("PMCo").GetValue<int>(),
                    Project = form.GetProperty("Project").GetValue<string>(),
                    PCO = form.GetProperty("PCO").GetValue<string>(),
                    PCOType = form.GetProperty("PCOType").GetValue<string>(),
                    PCOItem = form.GetProperty("PCOItem").GetValue<string>()
                }, transaction);
            }
            
            return currentAmt;
        }
        
        /// <summary>
        /// Validates before writing, so a line that fails the rules never reaches the database.
        /// ACOItem is read before form.Save so that a key can still be built when the save returns
        /// no records.
        /// </summary>
        private AcoLineKey Save(Form form, JToken entryObject, IDbTransaction transaction, JObject acoHeader)
        {          
            Validate(form, entryObject, acoHeader["IntExt"].Value<string>());
            
            var acoItem = form.GetProperty("ACOItem").Value;
            var (success, recordCollection, resultCollection) = form.Save(transaction);
            
            // The form's save results are turned into the same kind of error response that
            // validation failures use.
            if (!success) throw new ActionErrorException(resultCollection.ConvertToActionErrorResponse());

            // When the save returns records, the first one supplies the full key, including KeyID.
            if (recordCollection.Count() > 0)
            {
                var record = recordCollection.FirstOrDefault();
                
                return new AcoLineKey
                {
                    PMCo = int.Parse(record["PMCo"].ToString()),
                    Project = record["Project"].ToString(),
                    ACO = record["ACO"].ToString(),
                    ACOItem = record["ACOItem"].ToString(),
                    KeyID = int.Parse(record["KeyID"].ToString())
                };
            }

            // When no record is returned, the line is read back by its natural key. Each key part
            // is taken from the top level of entryObject (the Add shape) or else from "__key" (the
            // Change shape).
            var aco = new AcoLineKey()
            {
                PMCo = int.Parse(entryObject["PMCo"]?.ToString() ?? entryObject["__key"]?["PMCo"]?.ToString()),
                Project = entryObject["Project"]?.ToString() ?? entryObject["__key"]?["Project"]?.ToString(),
                ACO = entryObject["ACO"]?.ToString() ?? entryObject["__key"]?["ACO"]?.ToString(),
                ACOItem = acoItem?.ToString()
            };
            var newRecord = LineItemsDataAccess.QueryByNaturaKey(aco, transaction);

            return new AcoLineKey
            {
                PMCo = int.Parse(newRecord["PMCo"].ToString()),
                Project = newRecord["Project"].ToString(),
                ACO = newRecord["ACO"].ToString(),
                ACOItem = newRecord["ACOItem"].ToString(),
                KeyID = int.Parse(newRecord["KeyID"].ToString())
            };
        }
        
        /// <summary>
        /// Handles both payload shapes: the nested "LineItem" ContractItem is preferred, then a
        /// top-level ContractItem. UM and the three amounts are read from the form, so every one of
        /// them must be set and parse as a decimal.
        /// </summary>
        private void Validate(Form form, JToken lineItem, string intExt)
        {
            var model = new AcoLineValidationModel
            {
                ContractItem = lineItem["LineItem"]?["ContractItem"]?.Value<string>() ?? lineItem["ContractItem"]?.Value<string>(),
                IntExt = intExt,
                UM = form.GetProperty("UM").Value.ToString(),
                ApprovedAmt = decimal.Parse(form.GetProperty("ApprovedAmt").Value.ToString()),
                UnitPrice = decimal.Parse(form.GetProperty("UnitPrice").Value.ToString()),
                Units = decimal.Parse(form.GetProperty("Units").Value.ToString())
            };
            
            var result = _itemValidation.Validate(model);

            if (!result.IsValid) throw new ActionErrorException(result.Errors);
        }
        
        /// <summary>
        /// Finds the stored line in this order: by "__key" KeyID if present, then by the "__key"
        /// natural key, and otherwise by the pending change order key taken from PMCo, Project and
        /// LineItem. If no line is found, this throws KeyNotFoundException before the caller can
        /// check the line's ACO.
        /// </summary>
        private (int id, JObject item) GetOriginalACOLine(JObject entryObject, IDbTransaction transaction)
        {
            JObject originalItem;
            
            if (entryObject["__key"] != null)
            {
                if (entryObject["__key"]["KeyID"] != null)
                {
                    originalItem = GetOriginalACOLineByKeyID(entryObject, transaction);
                }
                else
                {
                    originalItem = GetOriginalACOLineByNaturalKey(entryObject, transaction);
                }
            }
            else
            {
                originalItem = GetPendingChangeOrderLine(entryObject, transaction);
            }
            
            if (originalItem == null) throw new KeyNotFoundException("KeyID");
            
            // The returned KeyID is what Change passes to form.Load.
            return (originalItem["KeyID"].Value<int>(), originalItem);
        }

        private JObject GetOriginalACOLineByNaturalKey(JObject entryObject, IDbTransaction transaction)
        {
            return LineItemsDataAccess.QueryByNaturaKey(new AcoLineKey
            {
                PMCo = entryObject["__key"]["PMCo"].Value<int>(),
                Project = entryObject["__key"]["Project"].Value<string>(),
                ACO = entryObject["__key"]["ACO"].Value<string>(),
                ACOItem = entryObject["__key"]["ACOItem"].Value<string>()
            }, transaction);
        }
        
        private JObject GetOriginalACOLineByKeyID(JObject entryObject, IDbTransaction transaction)
        {
            return LineItemsDataAccess.QueryByKeyID(entryObject["__key"]["KeyID"].Value<int>(), transaction);
        }

        /// <summary>
        /// Reads the PCO key parts from a nested "LineItem", so without "__key" the payload must
        /// carry that object.
        /// </summary>
        private JObject GetPendingChangeOrderLine(JObject entryObject, IDbTransaction transaction)
        {
            return PcoLinesData.GetLineByNaturalKey(new PcoLineKey
            {
                PMCo = entryObject["PMCo"].Value<int>(),
                Project = entryObject["Project"].Value<string>(),
                PCOType = entryObject["LineItem"]["PCOType"].Value<string>(),
                PCO = entryObject["LineItem"]["PCO"].Value<string>(),
                PCOItem = entryObject["LineItem"]["PCOItem"].Value<string>()
            }, transaction);
        }

        /// <summary>
        /// Relies on UpdateNestedObjects having already stamped every estimate with the saved
        /// line's key.
        /// </summary>
        private void AddEstimates(JToken entryObject, IDbTransaction transaction)
        {
            _estimateHandler.AddMany(entryObject["EstimateDetails"], transaction);
        }

        /// <summary>
        /// Overwrites any PMCo, Project, ACO or ACOItem the caller sent on each estimate, as
        /// strings, so the estimates belong to the line that was just saved. A missing
        /// EstimateDetails list is skipped.
        /// </summary>
        private void UpdateNestedObjects(JToken entryObject, AcoLineKey savedEntryRecord)
        {
            if (entryObject["EstimateDetails"] != null)
            {
                foreach (var e in entryObject["EstimateDetails"])
                {
                    e["PMCo"] = savedEntryRecord.PMCo.ToString();
                    e["Project"] = savedEntryRecord.Project.ToString();
                    e["ACO"] = savedEntryRecord.ACO.ToString();
                    e["ACOItem"] = savedEntryRecord.ACOItem.ToString();
                }
            }
        }
        
        /// <summary>
        /// Needs PMCo, Project and ACO at the top level of entryObject. The company parameters are
        /// read once and supply the default Status.
        /// </summary>
        private void SetDefaultValues(Form form, JToken entryObject, IDbTransaction transaction)
        {
            var companyParameter = new CompanyParameterData().GetPMCoPropertiesByCompany(entryObject["PMCo"].Value<int>(), transaction);
            
            ApprovedChangeOrderDataAccess.QueryByNaturalKey(new AcoKey
            {
                PMCo = entryObject["PMCo"].Value<int>(),
                Project = entryObject["Project"].Value<string>(),
                ACO = entryObject["ACO"].Value<string>()
            }, transaction);

            // ACOItem is defaulted before the other fields so the line's key is complete before
            // anything else is filled in.
            ApplyDefaultACOItemIfNotSet(form, entryObject, transaction);
            
            // The delegate runs only when Contract is unset, and it takes the Contract of the
            // first job returned for PMCo and Project.
            form.ApplyDefaultValueIfNotSet("Contract", () => _projectDataReader.GetJobs(entryObject["PMCo"].Value<int>(),
                entryObject["Project"].Value<string>()).FirstOrDefault()["Contract"], transaction);
            
            // This must follow the ContractItem values set earlier, because the UM default is
            // derived from the contract item.
            ApplyDefaultUMIfNotSet(form, transaction);

            // Status is filled with the company's FinalStatus only when it has no value yet.
            if (form.GetProperty("Status").Value == null) form.ApplyDefaultValueIfNotSet("Status", companyParameter["FinalStatus"]?.Value<string>(), transaction);
            
            form.ApplyDefaultValueIfNotSet("Units", 0, transaction);
            form.ApplyDefaultValueIfNotSet("UnitPrice", 0, transaction);
            form.ApplyDefaultValueIfNotSet("ApprovedAmt", 0, transaction);
            // A caller who sends Approved as something other than "Y" gets no ApprovedDate
            // default. Otherwise an unset ApprovedDate becomes today's local date with no time
            // part.
            form.ApplyDefaultValueIfNotSet("Approved", "Y", transaction);

            if (form.GetProperty("Approved").Value.ToString() == "Y") form.ApplyDefaultValueIfNotSet("ApprovedDate", DateTime.Now.Date, transaction);
        }

        /// <summary>
        /// The next item number is fetched only when ACOItem is unset. It is also written back into
        /// the LineItem JSON, so later reads of the payload see the generated value.
        /// </summary>
        private static void ApplyDefaultACOItemIfNotSet(Form form, JToken entryObject, IDbTransaction transaction)
        {
            form.ApplyDefaultValueIfNotSet("ACOItem", () =>
            {
                var acoItem = LineItemsDataAccess.GetNextACOItem(new AcoLineKey
                {
                    PMCo = entryObject["PMCo"].Value<int>(),
                    Project = entryObject["Project"].Value<string>(),
                    ACO = entryObject["ACO"].Value<string>()
                }, transaction);

                entryObject["LineItem"]["ACOItem"] = acoItem;
                return acoItem;
            }, transaction);
        }

        /// <summary>
        /// When UM is unset, a ContractItem is required. The active record is validated first so
        /// that the property at JCCI_UM_SEQ is filled before it is read. Without a ContractItem the
        /// add fails with an error that names ContractItem.
        /// </summary>
        private static void ApplyDefaultUMIfNotSet(Form form, IDbTransaction transaction)
        {
            form.ApplyDefaultValueIfNotSet("UM", () =>
            {
                if (form.GetProperty("ContractItem").Value != null)
                {
                    form.ValidateActiveRecord();
                    return form.GetProperty(JCCI_UM_SEQ).Value;
                }
                
                throw new ActionErrorException("ContractItem", "ContractItem is Required.");
            }, transaction);
        }

        /// <summary>
        /// Reads PMCo, Project and ACO from the top level of the token, so it fits the Add payload
        /// shape and not the nested line.
        /// </summary>
        private JObject GetAco(JToken entryObject, IDbTransaction transaction)
        {
            var acoKey = new AcoKey
            {
                PMCo = entryObject["PMCo"].Value<int>(),
                Project = entryObject["Project"].Value<string>(),
                ACO = entryObject["ACO"].Value<string>()
            };
            
            return GetAco(acoKey, transaction);
        }

        /// <summary>
        /// A missing header throws KeyNotFoundException, which stops the save, since both
        /// GetApprovedAmtValue and Validate need the header's IntExt.
        /// </summary>
        private JObject GetAco(AcoKey acoKey, IDbTransaction transaction)
        {
            var acoHeader = ApprovedChangeOrderDataAccess.QueryByNaturalKey(acoKey, transaction);
            if (acoHeader == null) throw new KeyNotFoundException("ACO");
            
            return acoHeader;
        }
    }
}
