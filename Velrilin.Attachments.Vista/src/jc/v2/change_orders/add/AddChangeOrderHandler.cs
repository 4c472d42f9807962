/*
 * Creates a job cost change order from queued JSON input inside one database transaction. It
 * rejects the request when GetExistingACO reports the ACO for the job. Otherwise it saves any new
 * contract items, then the header, then each line item with its phase detail rows. Values are
 * layered onto each line and phase form in order: header JSON, then line JSON, then phase JSON,
 * then any __custom_fields object, so later layers overwrite earlier ones. Forced values such as
 * Contract are set after that. The inner overload turns validation failures and exceptions into
 * Failed outcomes, and the public overload commits only when the outcome is Successful.
 */
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Optional;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using static Velrilin.Attachments.Vista.jc.v2.change_orders.form.ChangeOrderForm;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add {
    public class AddChangeOrderHandler : ChangeOrderActionHandlerBase {
        public AddChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) {
        }

        /// <summary>
        /// Opens a connection and a transaction for the whole request; any outcome other than
        /// Successful leaves the transaction disposed without Commit, so contract items or lines
        /// saved before a failure are not committed.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken) {
            using(var conn = GetOpenConnection()) {
                using(var tran = conn.BeginTransaction()) {
                    // Parsing happens outside any try block, so malformed InputJson throws out of
                    // this method instead of becoming a Failed outcome.
                    var changeOrderJObject = JObject.Parse(actionInstance.InputJson);
                    var outcome = await HandleQueuedActionAsync(changeOrderJObject, tran);
                    if(outcome.Type == QueuedActionHandlerOutcomeType.Successful) {
                        tran.Commit();
                    }
                    return outcome;
                }
            }
        }

        /// <summary>
        /// Works entirely within the caller's transaction and never commits it; the caller decides
        /// what to do from the returned outcome.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(JObject changeOrderJObject,
            IDbTransaction transaction) {
            try {
                // __custom_fields is optional and is applied only when it is a JSON object.
                var customFields = changeOrderJObject["__custom_fields"];
                // JCCo is required: a missing or non-integer value throws, and the generic catch
                // reports it as Unexpected Error.
                var jcCo = changeOrderJObject["JCCo"].Value<int>();
                // LineItems is converted to an array; if the property is absent, the conversion
                // throws and is reported the same way.
                var lineItems = JArray.FromObject(changeOrderJObject["LineItems"]);

                // Only the PhaseGroup from this lookup is used, as the default for phase rows.
                var phaseGroups = GetPhaseAndTaxGroupsFromJobCompany(jcCo, transaction);

                var changeOrderHeaderForm = GetChangeOrderHeaderForm(transaction);
                // Add starts a new header record for the company before any JSON is applied; the
                // custom fields pass runs afterwards, so it overrides standard fields with the
                // same name.
                changeOrderHeaderForm.Add(transaction, jcCo);
                changeOrderHeaderForm.SetFormPropertiesAndActivateFromJToken(changeOrderJObject, transaction);
                if(customFields is JObject customFieldsJObject) {
                    changeOrderHeaderForm.SetFormPropertiesAndActivateFromJToken(customFieldsJObject, transaction);
                }

                // ACO is read null-safely and may be null, but Job is dereferenced directly, so a
                // header with no Job throws here.
                var aco = changeOrderHeaderForm.GetProperty("ACO")?.Value?.ToString();
                var job = changeOrderHeaderForm.GetProperty("Job").Value.ToString();
                // Contract comes from the job, not the input; it is later forced onto the header,
                // every new contract item, every line and every phase row, overriding any Contract
                // in the JSON.
                var contract = GetJobContract(jcCo, job, transaction);
                var (exists, aco_existing_reference) = GetExistingACO(jcCo, job, aco, transaction);
                if(exists) {
                    // The existing record's KeyID is returned in Details; nothing has been saved
                    // at this point.
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1() {
                        Code = "Bad Request",
                        Errors = new List<ActionError>() {
                            new ActionError() {
                                Text = $"Existing Change Order Exists for JCCo: {jcCo} Job: {job} ACO:{aco}",
                                Details = new Dictionary<string, object>() {
                                    {"KeyID", aco_existing_reference}
                                }
                            }
                        }
                    });
                }

                changeOrderHeaderForm.SetFormPropertyAndActivate("Contract", contract, transaction);

                // The contract record supplies the StartMonth, SIRegion and TaxCode defaults for
                // new contract items.
                var jcContract = GetJCContract(jcCo, contract, transaction);

                // Collects the KeyID and Item of each created contract item; the result returns
                // these as LineItems, not the change order lines.
                var newContractItems = new JArray();
                if(changeOrderJObject["NewContractItems"] is JArray newContractItemJArray) {
                    foreach(JObject newContractItemJObject in newContractItemJArray) {
                        var newContractItemCustomFields = newContractItemJObject["__custom_fields"];
                        // Each new contract item gets its own form and is saved before the header,
                        // so a later failure relies on the outer transaction staying uncommitted.
                        var newContractItemForm = GetContractItemForm(transaction);
                        newContractItemForm.Add(transaction, jcCo);
                        // Unlike the header and line forms, this form uses the setter that does
                        // not activate; everything is activated in one step after the defaults are
                        // applied.
                        newContractItemForm.SetFormPropertiesFromJToken(newContractItemJObject, transaction);
                        if(newContractItemCustomFields is JObject newContractItemCustomFieldsJObject) {
                            newContractItemForm.SetFormPropertiesFromJToken(newContractItemCustomFieldsJObject,
                                transaction);
                        }

                        // Set after the JSON is applied, so the job's contract wins over any
                        // Contract in the item.
                        newContractItemForm.SetProperty("Contract", contract, transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("BillType", "N", transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("ContUnitPrice", decimal.Zero, transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("MarkUpRate", decimal.Zero, transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("InitSubs", "N", transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("StartMonth",
                            jcContract["StartMonth"]?.ToString(), transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("InitAsZero", "N", transaction);
                        newContractItemForm.ApplyDefaultValueIfNotSet("SIRegion",
                            jcContract["SIRegion"]?.ToString(), transaction);
                        // TaxCode is defaulted only when the contract has a non-blank one, so a
                        // blank tax code is never applied.
                        if(!string.IsNullOrWhiteSpace(jcContract["TaxCode"]?.ToString())) {
                            newContractItemForm.ApplyDefaultValueIfNotSet("TaxCode",
                                jcContract["TaxCode"]?.ToString(), transaction);
                        }

                        // Activation and ValidateActiveRecord run before the UM and Description
                        // defaults, so those two are applied after validation.
                        newContractItemForm.SetAllFormPropertiesToActive();
                        newContractItemForm.ValidateActiveRecord();
                        // Passes the current UM when one is present, otherwise "LS", so an item
                        // without UM ends up with LS.
                        newContractItemForm.ApplyDefaultValueIfNotSet("UM",
                            newContractItemForm.GetProperty(ContractItem.UM).Value?.ToString() ?? "LS",
                            transaction);
                        // Example: Item "10" with no Description gets "Item 10"; if Item is
                        // missing, the text is "Item " with nothing after it.
                        newContractItemForm.ApplyDefaultValueIfNotSet("Description",
                            $"Item {newContractItemForm.GetProperty("Item")?.Value?.ToString()}", transaction);

                        var (createSuccess, result, createValidations) = newContractItemForm.Save(transaction);
                        if(!createSuccess) {
                            return QueuedActionHandlerOutcome.Failed(
                                createValidations.ConvertToDefaultActionErrorResponse());
                        }

                        // Only the first returned row is used, and its KeyID is parsed as a long.
                        newContractItems.Add(new JObject {
                            {"KeyID", long.Parse(result.First()["KeyID"].ToString())},
                            {"Item", result.First()["Item"].ToString()}
                        });
                    }
                }

                // Make header references
                changeOrderHeaderForm.SetProperty(Header.Job, job, transaction);
                // An explicit ACOSequence in the input wins; otherwise the next number for this
                // job and contract is used.
                if(changeOrderJObject.Value<int?>("ACOSequence").HasValue) {
                    changeOrderHeaderForm.SetFormPropertyAndActivate("ACOSequence",
                        changeOrderJObject.Value<int?>("ACOSequence").Value, transaction);
                } else {
                    var nextSequence = GetNextAcoSequenceNumber(jcCo, job, contract, transaction);
                    changeOrderHeaderForm.SetFormPropertyAndActivate("ACOSequence", nextSequence, transaction);
                }
                // DateTime.Now.Date takes the server's local clock and drops the time.
                changeOrderHeaderForm.ApplyDefaultValueIfNotSet("ApprovalDate", DateTime.Now.Date, transaction);

                // Save header
                var (itemSaved, savedResult, headerValidations) = changeOrderHeaderForm.Save(transaction);
                if(!itemSaved) {
                    return QueuedActionHandlerOutcome.Failed(headerValidations.ConvertToDefaultActionErrorResponse());
                }

                // SingleOrDefault also throws if the save returned more than one row, and the
                // generic catch reports that.
                var key = savedResult.SingleOrDefault();
                if(key == null) {
                    var errorMessage = "Change Order Header has a true save status but no saved record set.";
                    Logger.Error(errorMessage);
                    return QueuedActionHandlerOutcome.Failed(
                        new ActionErrorResponseV1() {
                            Code = "Unexpected Error",
                            Errors = new List<ActionError> {
                                new ActionError() {
                                    Text = errorMessage
                                }
                            }
                        });
                }

                // Add item lines
                if(lineItems.IsAny()) {
                    // Create line item form
                    var lineItemForm = GetChangeOrderItemForm(transaction);

                    // nextItem is fetched once before the loop and advances only when a line lacks
                    // ACOItem. Example: starting at 3, lines with ACOItem blank, "7" and blank get
                    // "3", "7" and "4".
                    var nextItem = GetNextACOItem(jcCo, job, contract, aco, transaction);
                    // One form instance serves every line; Add starts a fresh record for each.
                    foreach(var item in lineItems) {
                        var customFieldsJToken = item["__custom_fields"];
                        var itemId = item["Item"].ToString();
                        lineItemForm.Add(transaction, jcCo);
                        // Header JSON is applied first, then the line JSON, then its custom
                        // fields, so a line value overrides a header value with the same name.
                        lineItemForm.SetFormPropertiesAndActivateFromJToken(changeOrderJObject, transaction);
                        lineItemForm.SetFormPropertiesAndActivateFromJToken(item, transaction);
                        if(customFieldsJToken is JObject lineItemCustomFieldsJObject) {
                            lineItemForm.SetFormPropertiesAndActivateFromJToken(lineItemCustomFieldsJObject, transaction);
                        }

                        // Forced after the JSON, so the job's contract replaces any supplied
                        // Contract.
                        lineItemForm.SetFormPropertyAndActivate("Contract", contract, transaction);
                        lineItemForm.ApplyDefaultValueIfNotSet("ContractAmt", 0.00m, transaction);
                        lineItemForm.ApplyDefaultValueIfNotSet("ContUnitPrice", 0.00m, transaction);
                        lineItemForm.ApplyDefaultValueIfNotSet("ContractUnits", 0.00m, transaction);
                        // The default approved month is day 1 of the current local month, in
                        // yyyy-MM-dd form.
                        lineItemForm.ApplyDefaultValueIfNotSet("ApprovedMonth",
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1)
                                .ToString("yyyy-MM-dd"), transaction);
                        // A missing, null or blank ACOItem receives the next generated number.
                        if(item["ACOItem"] == null || string.IsNullOrWhiteSpace(item["ACOItem"].Value<string>())) {
                            lineItemForm.SetFormPropertyAndActivate("ACOItem", nextItem.ToString(), transaction);
                            nextItem = nextItem + 1;
                        }

                        // Explicitly activated because ApprovedMonth may come only from the
                        // default above and ACOItem only from the generated number.
                        lineItemForm.ActivateFormProperties(new[] {
                            nameof(ChangeOrderItem.ApprovedMonth),
                            nameof(ChangeOrderItem.ACOItem),
                        });
                        // Captured before Save and reused below as MonthAdded and ACOItem for this
                        // line's phase rows.
                        var approvedMonth = lineItemForm.GetProperty(nameof(ChangeOrderItem.ApprovedMonth)).Value;
                        var acoItem = lineItemForm.GetProperty(nameof(ChangeOrderItem.ACOItem)).Value;
                        var (successLineItemAdd, result, lineItemAddValidations) = lineItemForm.Save(transaction);
                        if(!successLineItemAdd) {
                            return QueuedActionHandlerOutcome.Failed(
                                lineItemAddValidations.ConvertToDefaultActionErrorResponse());
                        }

                        // Add phases
                        // Check if there's a phaseDetail
                        var phaseDetailJToken = item["PhaseDetail"];
                        // Phase rows are created only when PhaseDetail exists and has at least one
                        // child token.
                        if(phaseDetailJToken != null && phaseDetailJToken.Any()) {
                            var phaseDetailJArray = JArray.FromObject(item["PhaseDetail"]);
                            // One phase form per line item: every phase is added to it, and a
                            // single Save runs after the loop.
                            var contractPhaseGridForm = GetChangeOrderItemPhaseDetailForm(transaction);
                            foreach(var phaseDetail in phaseDetailJArray) {
                                var phaseDetailCustomFields = phaseDetail["__custom_fields"];
                                contractPhaseGridForm.Add(transaction, jcCo);
                                // UM is activated explicitly, then every property. JSON is layered
                                // header, line, phase, then custom fields, so the most specific
                                // level wins.
                                contractPhaseGridForm.ActivateFormProperties(new List<string>() {nameof(ChangeOrderLinePhase.UM)});
                                contractPhaseGridForm.SetAllFormPropertiesToActive();
                                contractPhaseGridForm.SetFormPropertiesAndActivateFromJToken(changeOrderJObject,
                                    transaction);
                                contractPhaseGridForm.SetFormPropertiesAndActivateFromJToken(item, transaction);
                                contractPhaseGridForm.SetFormPropertiesAndActivateFromJToken(phaseDetail, transaction);
                                if(phaseDetailCustomFields is JObject phaseDetailCustomFieldsJObject) {
                                    contractPhaseGridForm.SetFormPropertiesAndActivateFromJToken(
                                        phaseDetailCustomFieldsJObject, transaction);
                                }

                                // A supplied UM is replaced with the value
                                // GetUnitOfMeasureInCorrectCasing returns for it.
                                if(phaseDetail["UM"] != null) {
                                    contractPhaseGridForm.SetFormPropertyAndActivate(
                                        nameof(ChangeOrderLinePhase.UM),
                                        GetUnitOfMeasureInCorrectCasing(phaseDetail["UM"].ToString(),
                                            transaction),
                                        transaction);
                                }

                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.EstCost), 0.00m,
                                    transaction);
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.EstHours), 0.00m,
                                    transaction);
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.EstUnits), 0.00m,
                                    transaction);
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.UnitCost), 0.00m,
                                    transaction);
                                // MonthAdded and ACOItem default to the values captured from this
                                // line before it was saved.
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.MonthAdded),
                                    approvedMonth, transaction);
                                // PhaseGroup defaults to the job company's phase group looked up
                                // at the start.
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.PhaseGroup),
                                    phaseGroups.PhaseGroup, transaction);
                                contractPhaseGridForm.ApplyDefaultValueIfNotSet(nameof(ChangeOrderLinePhase.ACOItem), acoItem,
                                    transaction);
                                // Contract is forced last, overriding any value from the layered
                                // JSON.
                                contractPhaseGridForm.SetProperty(ChangeOrderLinePhase.Contract, contract, transaction);
                                // This unconditionally sets ACOItem to the ACO item saved on the
                                // line just above.
                                contractPhaseGridForm.SetProperty(ChangeOrderLinePhase.ACOItem, acoItem, transaction);
                            }

                            // Runs once per line item after all its phases have been added; a
                            // failure returns immediately and leaves later lines unprocessed.
                            var (phaseSuccess, _, phaseValidations) = contractPhaseGridForm.Save(transaction);
                            if(!phaseSuccess) {
                                return QueuedActionHandlerOutcome.Failed(
                                    phaseValidations.ConvertToDefaultActionErrorResponse());
                            }
                        }
                    }
                }

                // The header KeyID is parsed as an int from the saved row; Job is read from the
                // saved row, while ACO is the value read before saving.
                var returnVal = new {
                    JCCo = jcCo,
                    Job = key["Job"].ToString(),
                    ACO = aco,
                    KeyID = int.Parse(key["KeyID"].ToString()),
                    LineItems = newContractItems
                };

                // Cache changes are keyed by JCCo, Job and ACO plus the header KeyID.
                var changes = GetCacheChanges(jcCo,
                    new ChangeOrderNaturalKey {JCCo = returnVal.JCCo, Job = returnVal.Job, ACO = returnVal.ACO},
                    returnVal.KeyID);

                return QueuedActionHandlerOutcome.Successful(returnVal, changes);
            }
            catch(SqlException e) {
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1() {
                    Code = e.Message.Contains("The batch has been aborted.") ? "Bad Request" : "Unexpected Error",
                    Errors = new List<ActionError>() {
                        new ActionError() {
                            Text = e.Message
                        }
                    }
                });
            }
            catch(Exception e) {
                // Any other exception, including a missing required JSON property or a failed
                // parse, becomes an Unexpected Error carrying the exception message.
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1() {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() {
                        new ActionError() {
                            Text = e.Message
                        }
                    }
                });
            }
        }
    }
}
