/*
 * Creates and updates the header record of a pending change order through the PMPCOS form, inside
 * a transaction supplied by the caller. Add creates the record, fills defaults (including a
 * generated PCO number when none is given), validates and saves. It then copies the saved key and
 * some header values into the nested line items, markups, estimate purchase details and add-ons,
 * and passes the line items to ItemFormDataHandler. ChangeAsync finds an existing record by KeyID
 * or natural key, refuses it when every line is approved, then overlays and saves the request
 * values without touching line items. Both paths end in Save, which applies custom fields,
 * validates and returns the saved row as a PcoKey.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.Exceptions;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form
{
    public class HeaderFormDataHandler
    {
        private readonly ILogger _logger;
        private readonly _Validation.IValidation _validation;
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly pend_change_orders.DataReader _pendingChangeOrdersDataReader;
        private readonly jc.v2.jobs.DataReader _projectDataReader;
        private readonly ItemFormDataHandler _itemHandler;
        /// <summary>
        /// Only these three are activated before the request values are applied. PCO is not among
        /// them and may instead be generated in SetDefaultValues.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "PMCo", "Project", "PCOType" };

        /// <summary>
        /// All readers, the header validation and the line item handler are built here from the
        /// same system config and logger.
        /// </summary>
        public HeaderFormDataHandler(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _logger = logger;
            _systemConfig = systemConfig;
            _pendingChangeOrdersDataReader = new DataReader(_systemConfig, logger);
            _projectDataReader = new jc.v2.jobs.DataReader(_systemConfig, logger);
            _validation = new _Validation.HeaderValidation(
                new hq.v2.reason_codes.DataReader(_systemConfig, logger),
                new pm.v2.doc_types.DataReader(_systemConfig, logger)
                );
            _itemHandler = new ItemFormDataHandler(_systemConfig, logger);
        }

        public Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PMPCOS", transaction);
        }

        public PcoKey Add(Form form, IDbTransaction transaction, JObject entryObject)
        {

            // The record is added under the request's PMCo, which must be present and readable as
            // an integer.
            form.Add(transaction, entryObject["PMCo"].Value<int>());
            form.ActivateFormProperties(PRIMARY_KEY_COLUMNS);
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            SetDefaultValues(form, entryObject, transaction);

            // These are read after defaults but before Save, so line items that lack them later
            // take the header's values.
            string status = form.GetProperty("Status").Value.ToString();
            string contract = form.GetProperty("Contract").Value.ToString();
            string contractType = form.GetProperty("ContractType").Value.ToString();

            var savedEntryRecord = Save(form, transaction, entryObject);

            // Nested objects are updated only after Save, because the PCO copied to them, which
            // may have been generated, comes from the saved record.
            UpdateNestedObjects(entryObject, savedEntryRecord, status, contract, contractType);

            // Line items are saved after the header and carry the key fields just copied onto
            // them.
            _itemHandler.AddMany(entryObject["LineItems"], transaction);

            return savedEntryRecord;
        }

        public async Task<PcoKey> ChangeAsync(Form form, IDbTransaction transaction, JObject entryObject)
        {
            long keyId;
            // An explicit KeyID in __key is used first; otherwise the record is looked up by the
            // four natural key fields of __key.
            if (entryObject["__key"]["KeyID"] != null)
            {
                keyId = entryObject["__key"]["KeyID"].Value<long>();
            }
            else
            {
                var existingEntryRecord = PcoData.GetPendingChangeOrderByNaturalKey(
                        new PcoKey
                        {
                            PMCo = entryObject["__key"]["PMCo"].Value<int>(),
                            Project = entryObject["__key"]["Project"].Value<string>(),
                            PCOType = entryObject["__key"]["PCOType"].Value<string>(),
                            PCO = entryObject["__key"]["PCO"].Value<string>()
                        },
                        transaction);

                // A missing record yields null rather than an error, and the caller decides how to
                // report it.
                if (existingEntryRecord == null)
                    return null;

                keyId = existingEntryRecord["KeyID"].Value<long>();
            }

            // The approval check runs before the form is loaded, so an approved change order goes
            // no further.
            VerifyIfApproved(transaction, keyId);

            form.Load(keyId, transaction);
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            return Save(form, transaction, entryObject);
        }

        /// <summary>
        /// Blocks changes only when the order has at least one line and every line's Approved is
        /// "Y". For example, lines Y and Y throw; lines Y and N pass; an order with no lines
        /// passes.
        /// </summary>
        private void VerifyIfApproved(IDbTransaction transaction, long keyID)
        {
            var lineItems = pend_change_orders._DataAccess.PcoLinesData.GetLinesByPCOKeyID(keyID, transaction);

            bool isApproved = true;

            if (lineItems == null || lineItems.Count() == 0)
            {
                isApproved = false;
            }
            else
            {
                foreach (var item in lineItems)
                {
                    if (item["Approved"]?.ToString() != "Y")
                    {
                        isApproved = false;
                    }
                }
            }

            if (isApproved)
                throw new ActionErrorException("Status", $"This pending change order item is approved.");
        }

        /// <summary>
        /// Custom fields are applied last, just before validation, so they are set after request
        /// and default values.
        /// </summary>
        private PcoKey Save(Form form, IDbTransaction transaction, JObject entryObject)
        {
            var customFields = entryObject["__custom_fields"];
            if (customFields is JObject)
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // Validation sees PCOType, ReasonCode, PricingMethod and InitiatedBy as they stand
            // once all values are set.
            _validation.Validate(new _Validation.HeaderValidationObject
            {
                PCOType = form.GetProperty("PCOType").Value,
                ReasonCode = form.GetProperty("ReasonCode").Value,
                PricingMethod = form.GetProperty("PricingMethod").Value,
                InitiatedBy = form.GetProperty("InitiatedBy").Value
            });

            var (saved, returnValues, validationResults) = form.Save(transaction);

            if (!saved)
                throw new ActionErrorException(validationResults.ConvertToActionErrorResponse());

            // SingleOrDefault throws if the save returns more than one row. Zero rows gives null,
            // which VerifySavedRecord turns into a logged error.
            var savedEntryRecord = returnValues.SingleOrDefault();

            VerifySavedRecord(savedEntryRecord);

            // Values are parsed from their string forms, so PMCo and KeyID in the returned row
            // must be valid integers.
            return new PcoKey
            {
                PMCo = int.Parse(savedEntryRecord["PMCo"].ToString()),
                Project = savedEntryRecord["Project"].ToString(),
                PCOType = savedEntryRecord["PCOType"].ToString(),
                PCO = savedEntryRecord["PCO"].ToString(),
                KeyID = long.Parse(savedEntryRecord["KeyID"].ToString())
            };
        }

        /// <summary>
        /// Runs after the request values are applied. The PCO and Status defaults are passed as
        /// functions rather than values, and ApplyDefaultValueIfNotSet decides when to call them.
        /// </summary>
        private void SetDefaultValues(Form form, JObject entryObject, IDbTransaction transaction)
        {
            int pmco = entryObject["PMCo"].Value<int>();
            string project = entryObject["Project"].Value<string>();

            form.ValidateActiveRecord();

            form.ApplyDefaultValueIfNotSet("PendingStatus", "0", transaction);
            form.ApplyDefaultValueIfNotSet("DateCreated", System.DateTime.Today, transaction);

            // The generated PCO is also added to entryObject, so the request object holds the same
            // number the form saves.
            form.ApplyDefaultValueIfNotSet("PCO", () => {
                string nextPco = GetNextPCO(entryObject, transaction);
                entryObject.Add(new JProperty("PCO", nextPco));
                return nextPco;
            }, transaction);

            form.ApplyDefaultValueIfNotSet("Status", () => {
                var companyParameterData = new company_parameters._DataAccess.CompanyParameterData();
                var pmcoParameters = companyParameterData.GetPMCoPropertiesByCompany(pmco, transaction);
                // The default Status is BeginStatus from the company's PM parameters.
                return pmcoParameters["BeginStatus"].ToString();
            }, transaction);


            var projects = _projectDataReader.GetJobs(pmco, project);
            var projectRecord = projects?.FirstOrDefault();

            // A project record is required: if the job reader returns nothing for this PMCo and
            // Project, the error is logged and thrown as an Unexpected Error.
            if (projectRecord == null)
            {
                string message = $"Could not get jobs for Project: {project} and PMCo: {pmco}";
                _logger.Error(message);
                throw new ActionErrorException(new ActionErrorResponseV1() {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError() { Text = message } }});
            }

            form.ApplyDefaultValueIfNotSet("Contract", projectRecord["Contract"].Value<string>(), transaction);

            // ResponsibleFirm and VendorGroup are defaulted from the project only when the request
            // names a ResponsiblePerson.
            if (entryObject["ResponsiblePerson"] != null)
            {
                form.ApplyDefaultValueIfNotSet("ResponsibleFirm", projectRecord["OurFirm"].Value<int>(), transaction);
                form.ApplyDefaultValueIfNotSet("VendorGroup", projectRecord["VendorGroup"].Value<int>(), transaction);
            }

            // IntExt is defaulted from property 512 unless that property holds "N".
            if (form.GetProperty(512).Value.ToString() != "N")
            {
                form.ApplyDefaultValueIfNotSet("IntExt", form.GetProperty(512).Value, transaction);
            }

            // These five defaults copy the values of properties 516 through 520, in order.
            form.ApplyDefaultValueIfNotSet("BudgetType", form.GetProperty(516).Value, transaction);
            form.ApplyDefaultValueIfNotSet("SubType", form.GetProperty(517).Value, transaction);
            form.ApplyDefaultValueIfNotSet("POType", form.GetProperty(518).Value, transaction);
            form.ApplyDefaultValueIfNotSet("ContractType", form.GetProperty(519).Value, transaction);
            form.ApplyDefaultValueIfNotSet("PricingMethod", form.GetProperty(520).Value, transaction);
        }

        private string GetNextPCO(JObject entryObject, IDbTransaction transaction)
        {
            // The next number is requested under PMCo, Project and PCOType only, since PCO is the
            // value being generated.
            var nextPCO = PcoData.GetNextPcoByNaturalKeys(
                new PcoKey
                {
                    PMCo = entryObject["PMCo"].Value<int>(),
                    Project = entryObject["Project"].Value<string>(),
                    PCOType = entryObject["PCOType"].Value<string>()
                },
                transaction);

            return nextPCO;
        }

        /// <summary>
        /// Key fields always overwrite what the children hold, while Status, Contract and
        /// ContractType are added only to line items that lack them. Each child is cast to JObject,
        /// so it must be a JSON object.
        /// </summary>
        private void UpdateNestedObjects(JObject entryObject, PcoKey savedEntryRecord, string status, string contract, string contractType)
        {
            if (entryObject["LineItems"] != null)
            {
                foreach (JToken item in entryObject["LineItems"])
                {
                    UpdateObjectWithNaturalKey(savedEntryRecord, item);

                    if (item["Status"] == null)
                        ((JObject)item).Add("Status", status);

                    if (item["Contract"] == null)
                        ((JObject)item).Add("Contract", contract);

                    if (item["ContractType"] == null)
                        ((JObject)item).Add("ContractType", contractType);

                    if (item["EstimatePurchaseDetails"] != null)
                    {
                        foreach (JToken estimatePurchaseDetail in item["EstimatePurchaseDetails"])
                        {
                            UpdateObjectWithNaturalKey(savedEntryRecord, estimatePurchaseDetail);
                        }
                    }

                    if (item["Markups"] != null)
                    {
                        foreach (JToken markupobj in item["Markups"])
                        {
                            UpdateObjectWithNaturalKey(savedEntryRecord, markupobj);
                        }
                    }

                    if (item["AddOns"] != null)
                    {
                        foreach (JToken addOnobj in item["AddOns"])
                        {
                            UpdateObjectWithNaturalKey(savedEntryRecord, addOnobj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites any PMCo, Project, PCOType and PCO already on the object with the saved
        /// header's values.
        /// </summary>
        private void UpdateObjectWithNaturalKey(PcoKey savedEntryRecord, JToken item)
        {
            ((JObject)item)["PMCo"] = savedEntryRecord.PMCo;
            ((JObject)item)["Project"] = savedEntryRecord.Project;
            ((JObject)item)["PCOType"] = savedEntryRecord.PCOType;
            ((JObject)item)["PCO"] = savedEntryRecord.PCO;
        }

        /// <summary>
        /// A successful save that returns no row is treated as an unexpected error, logged, then
        /// thrown.
        /// </summary>
        private void VerifySavedRecord(IDictionary<string, object> savedEntryRecord)
        {
            if (savedEntryRecord == null)
            {
                var message = "Pending change order save status was true, but was not found in the saved record set.";
                _logger.Error(message);
                throw new ActionErrorException(new ActionErrorResponseV1() {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError() { Text = message } }});
            }
        }
    }
}
