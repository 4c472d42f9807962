/*
 * Adds a job-cost change order line, and optionally its phase detail rows, inside one database
 * transaction, using a queued action's JSON input. The input's top-level fields, its LineItem and
 * any __custom_fields blocks are layered onto a change order item form. Database lookups supply
 * the contract, the phase group and a generated ACO item number, and defaults fill unset amounts.
 * The line is saved before its phase details, which reuse the line's company, contract, phase,
 * approved month and ACO item. Only after both saves succeed and the new line's key is read back
 * does the transaction commit.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers;


namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add_line
{
    public class AddLineChangeOrderHandler : ChangeOrderActionHandlerBase
    {
        public AddLineChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Opening the connection and beginning the transaction happen before the try block, so
        /// only failures after that point become failed outcomes. Every early return leaves the
        /// transaction uncommitted when the using blocks dispose it.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            using (var conn = GetOpenConnection())
            using (var transaction = conn.BeginTransaction())
            {
                try
                {
                    var changeOrderForm = GetChangeOrderItemForm(transaction);
                    var propertiesInputJson = JObject.Parse(actionInstance.InputJson);

                    // JCCo is required and is read as an int. A missing value throws, and the
                    // general catch below handles it.
                    var jcco = propertiesInputJson["JCCo"].Value<int>();
                    var lineItem = (JObject) propertiesInputJson["LineItem"];
                    // The custom fields block is optional. It is null when absent and is applied
                    // only if present.
                    var lineCustomFieldsJson = (JObject)lineItem["__custom_fields"];

                    // Starts a new record on the form for this company before any field values are
                    // set.
                    changeOrderForm.Add(transaction, jcco);

                    // The top-level input is applied first and the LineItem object second, so both
                    // feed the same line record.
                    changeOrderForm.SetFormPropertiesAndActivateFromJToken(propertiesInputJson, transaction);
                    changeOrderForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);

                    // ACO may be absent and stays null. Job has no null check, so a missing Job
                    // throws.
                    var aco = changeOrderForm.GetProperty("ACO")?.Value?.ToString();
                    var job = changeOrderForm.GetProperty("Job").Value.ToString();
                    // This is the approved month as given in the input. It is read again after the
                    // defaults are applied.
                    var approvedMonth = changeOrderForm.GetProperty("ApprovedMonth").Value;
                    // A missing or blank ACOItem is replaced further down by the generated next
                    // item number.
                    var acoItem = lineItem["ACOItem"]?.ToString();
                    // The line item's Item value serves as the phase, and each phase detail gets
                    // it through property 104.
                    var phase = lineItem["Item"].ToString();
                    var phaseDetail = lineItem["PhaseDetail"];

                    // The contract comes from the job's database record and is later written over
                    // any Contract value in the input.
                    var contract = GetJobContract(jcco, job, transaction); ;
                    var phaseandTaxGroups = GetPhaseAndTaxGroupsFromJobCompany(jcco, transaction);
                    // The next free ACO item number is computed even when the caller supplies an
                    // ACOItem; it is only used when they don't.
                    var nextACOItem = GetNextACOItem(jcco, job, contract, aco, transaction);

                    // Custom fields are applied after the regular line fields.
                    if (lineCustomFieldsJson != null)
                    {
                        changeOrderForm.SetFormPropertiesAndActivateFromJToken(lineCustomFieldsJson, transaction);
                    }
                    
                    changeOrderForm.SetFormPropertyAndActivate("Contract", contract, transaction);
                    // Each amount is filled with zero only when neither the input nor the custom
                    // fields set it.
                    changeOrderForm.ApplyDefaultValueIfNotSet("ContractAmt", 0.00m, transaction);
                    changeOrderForm.ApplyDefaultValueIfNotSet("ContUnitPrice", 0.00m, transaction);
                    changeOrderForm.ApplyDefaultValueIfNotSet("ContractUnits", 0.00m, transaction);
                    // The default approved month is day 1 of the current local month, in
                    // yyyy-MM-dd form, so any day in a month gives that month's first day.
                    changeOrderForm.ApplyDefaultValueIfNotSet("ApprovedMonth", new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("yyyy-MM-dd"), transaction);
                    approvedMonth = changeOrderForm.GetProperty("ApprovedMonth").Value;
                    
                    // The local acoItem is kept in step with the form, because the phase details
                    // and the output key both use it.
                    if (acoItem == null || string.IsNullOrWhiteSpace(acoItem))
                    {
                        changeOrderForm.SetFormPropertyAndActivate("ACOItem", nextACOItem.ToString(), transaction);
                        acoItem = nextACOItem.ToString();
                    }
                    else
                    {
                        changeOrderForm.SetFormPropertyAndActivate("ACOItem", acoItem, transaction);
                    }

                    // The line must save before any phase detail is added. A validation failure
                    // returns its errors, and nothing is committed.
                    var (success, _, failedValidation) = changeOrderForm.Save(transaction);
                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(failedValidation.ConvertToDefaultActionErrorResponse());
                    }

                    // Phase details are processed only when PhaseDetail is present and has at
                    // least one element.
                    if (phaseDetail != null && phaseDetail.Any() )
                    {
                        var phaseDetailListJObjects = JArray.FromObject(lineItem["PhaseDetail"]);
                        // One phase detail form is reused for all details. Each Add starts a new
                        // record, and Save runs once after the loop.
                        var phaseDetailForm = GetChangeOrderItemPhaseDetailForm(transaction);
                        foreach (var detail in phaseDetailListJObjects)
                        {
                            var detailCustomFieldsJson = detail[$"__custom_fields"];

                            phaseDetailForm.Add(transaction, jcco);

                            // UM is activated on its own and then every property is activated,
                            // before any values are written.
                            phaseDetailForm.ActivateFormProperties(new List<string> {"UM"});
                            phaseDetailForm.SetAllFormPropertiesToActive();

                            // The fields are layered in the order top-level input, then line item,
                            // then the detail itself, and finally the detail's custom fields.
                            phaseDetailForm.SetFormPropertiesAndActivateFromJToken(propertiesInputJson, transaction);
                            phaseDetailForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);
                            phaseDetailForm.SetFormPropertiesAndActivateFromJToken(detail, transaction);

                            if (detailCustomFieldsJson is JObject) {
                                phaseDetailForm.SetFormPropertiesAndActivateFromJToken(detailCustomFieldsJson, transaction);
                            }

                            if (detail["UM"] != null) 
                            {
                                // The UM text is replaced with the casing returned by the
                                // unit-of-measure lookup.
                                phaseDetailForm.SetFormPropertyAndActivate("UM", GetUnitOfMeasureInCorrectCasing(detail["UM"].ToString(), transaction), transaction);
                            }
                            
                            phaseDetailForm.ApplyDefaultValueIfNotSet("EstCost", 0.00m, transaction);
                            phaseDetailForm.ApplyDefaultValueIfNotSet("EstHours", 0.00m, transaction);
                            phaseDetailForm.ApplyDefaultValueIfNotSet("EstUnits", 0.00m, transaction);
                            phaseDetailForm.ApplyDefaultValueIfNotSet("UnitCost", 0.00m, transaction);
                            // MonthAdded defaults to the line's approved month as read after the
                            // defaults were applied.
                            phaseDetailForm.ApplyDefaultValueIfNotSet("MonthAdded", approvedMonth, transaction);
                            // The phase group comes from the job company lookup. The ACO item is
                            // the provided or generated value from the line.
                            phaseDetailForm.ApplyDefaultValueIfNotSet("PhaseGroup", phaseandTaxGroups.PhaseGroup, transaction);
                            phaseDetailForm.ApplyDefaultValueIfNotSet("ACOItem", acoItem, transaction);

                            // Contract and phase are written by numeric property id on every
                            // detail, regardless of the input.
                            phaseDetailForm.SetProperty(102, contract, transaction);
                            phaseDetailForm.SetProperty(104, phase, transaction);

                        }

                        // A phase detail validation failure returns its errors, and the saved line
                        // is not committed.
                        var (successPhaseDetailSave, _, failedPhaseDetailValidation) = phaseDetailForm.Save(transaction);
                        if (!successPhaseDetailSave)
                        {
                            return QueuedActionHandlerOutcome.Failed(failedPhaseDetailValidation.ConvertToDefaultActionErrorResponse());
                        }
                    } 
                    
                    // This natural key of the new line is returned to the caller and used to look
                    // up the line's KeyID.
                    var output = new
                    {
                        JCCo = jcco,
                        Job = job,
                        ACO = aco,
                        ACOItem = acoItem
                    };

                    // The lookup runs inside the same transaction, so it can find the uncommitted
                    // line. Its JCCo and KeyID values feed the cache changes.
                    var changeOrderLineKeyResult = await ChangeOrderData.GetLineKey(JObject.FromObject(output), transaction);

                    // The cache changes are built for the parent change order, found from the
                    // line's KeyID.
                    var cacheChanges = GetCacheChanges(changeOrderLineKeyResult.Value<int>("JCCo"), changeOrderLineKeyResult.ToObject<ChangeOrderNaturalKey>(), await ChangeOrderData.ParentKeyId(changeOrderLineKeyResult.Value<int>("KeyID"), transaction));
                    
                    // Commits only after both saves and the key lookups have succeeded.
                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(output,cacheChanges);
                }
                catch (SqlException ex)
                {
                    // SQL errors whose message contains "The batch has been aborted." are reported
                    // as Bad Request. All other SQL errors are reported as Unexpected Error.
                    Logger.Error(ex.Message, ex);
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                    {
                        Code = ex.Message.Contains("The batch has been aborted.")   
                            ?"Bad Request"
                            :"Unexpected Error",
                        Errors = new List<ActionError>() { new ActionError() { Text = ex.Message } }
                    });
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and returned as Unexpected Error, with its
                    // message as the only error text.
                    Logger.Error(ex.Message, ex);
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>() { new ActionError() { Text = ex.Message } }
                    });
                }
            }
        }
    }
}
