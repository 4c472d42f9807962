/*
 * Adds one phase cost line to an existing job cost change order item inside a single SQL
 * transaction. The input JSON names the item by company, job, change order, item, phase and cost
 * type, and that key is looked up. The item form is loaded with the key, and the item's UM, phase
 * group and month added become defaults for the new phase detail form. The phase detail is saved,
 * and cache changes are built from the item and its parent key before the transaction is
 * committed. Each failure path before the commit returns without committing, so disposing the
 * transaction rolls back the writes.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler;
using Newtonsoft.Json.Linq;
using System.Data;


namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add_line_phase
{
    public class AddLinePhaseChangeOrderHandler : ChangeOrderActionHandlerBase
    {
        public AddLinePhaseChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Returns Successful with the input key as data, or a failed outcome; the catch blocks map
        /// exceptions to Not Found, Bad Request or Unexpected Error.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            using (var conn = GetOpenConnection())
            using (SqlTransaction transaction = conn.BeginTransaction())
            {
                try
                {
                    var phaseDetailForm = GetChangeOrderItemPhaseDetailForm(transaction);

                    var phaseDetailJObject = JObject.Parse(actionInstance.InputJson);

                    // Optional block of custom fields; it is applied after the built-in defaults
                    // below, so its values are set last.
                    JObject customItemFields = (JObject)phaseDetailJObject["__custom_fields"];

                    // JCCo and CostType are read as ints and the rest as strings that stay null
                    // when absent; this object is both the lookup key and the success data.
                    var inputKey = new
                    {
                        JCCo = phaseDetailJObject["JCCo"].Value<int>(),
                        Job = phaseDetailJObject["Job"]?.ToString(),
                        ACO = phaseDetailJObject["ACO"]?.ToString(),
                        ACOItem = phaseDetailJObject["ACOItem"]?.ToString(),           
                        Phase = phaseDetailJObject["Phase"]?.ToString(),
                        CostType = phaseDetailJObject["CostType"].Value<int>()
                    };

                    /*
                     * Two forms are used here. The line item header form is loaded for the existing line item
                     * and supplies default values for the phase detail form, which writes the new phase cost line.
                     */
                    var lineItemForm = GetChangeOrderItemForm(transaction);
                    lineItemForm.Add(transaction, inputKey.JCCo);

                    // The anonymous key becomes a JObject with the same six property names for the
                    // lookup; a missing line item surfaces as InvalidOperationException and
                    // therefore as Not Found.
                    var lineItemKey = await RetrieveLineItemKey(
                        JObject.FromObject(inputKey), transaction);

                    lineItemForm.Load(lineItemKey["KeyID"].Value<int>(), transaction);
                    lineItemForm.SetFormPropertiesAndActivateFromJToken(phaseDetailJObject, transaction);

                    var phaseAndTaxGroupsFromJobComapny = GetPhaseAndTaxGroupsFromJobCompany(inputKey.JCCo, transaction);

                    phaseDetailForm.Add(transaction, inputKey.JCCo);
                    phaseDetailForm.SetFormPropertiesAndActivateFromJToken(phaseDetailJObject, transaction);

                    // UM and phase group come from the loaded line item, and phase comes from the
                    // input key.
                    phaseDetailForm.ApplyDefaultValueIfNotSet((int)JobCostChangeOrderItemDetail.UM, lineItemForm.PropValue<string>((int)JobCostChangeOrderItem.V340_UM), transaction);
                    phaseDetailForm.ApplyDefaultValueIfNotSet((int)JobCostChangeOrderItemDetail.PhaseGroup, lineItemForm.PropValue<string>((int)JobCostChangeOrderItem.V350_PhaseGroup), transaction);
                    phaseDetailForm.ApplyDefaultValueIfNotSet((int)JobCostChangeOrderItemDetail.Phase, inputKey.Phase, transaction);

                    /* Phase methods for a cost type are a Phase/CostType configuration, so the phase group
                     * must be set when a phase is added externally.
                     */
                    phaseDetailForm.ApplyDefaultValueIfNotSet(nameof(JobCostChangeOrderItemDetail.PhaseGroup), phaseAndTaxGroupsFromJobComapny.PhaseGroup, transaction);

                    // Estimates default to zero: an input giving only EstCost 1500 still saves
                    // with EstHours, EstUnits and UnitCost of 0.00.
                    phaseDetailForm.ApplyDefaultValueIfNotSet(nameof(JobCostChangeOrderItemDetail.EstCost), 0.00m, transaction);
                    phaseDetailForm.ApplyDefaultValueIfNotSet(nameof(JobCostChangeOrderItemDetail.EstHours), 0.00m, transaction);
                    phaseDetailForm.ApplyDefaultValueIfNotSet(nameof(JobCostChangeOrderItemDetail.EstUnits), 0.00m, transaction);
                    phaseDetailForm.ApplyDefaultValueIfNotSet(nameof(JobCostChangeOrderItemDetail.UnitCost), 0.00m, transaction);

                    if (customItemFields != null)
                    {
                        phaseDetailForm.SetFormPropertiesAndActivateFromJToken(customItemFields, transaction);
                    }

                    // The line item's month is used only when the input has no MonthAdded
                    // property; a property holding JSON null gives an empty string here, so it
                    // counts as present.
                    var monthAdded = phaseDetailJObject["MonthAdded"]?.ToString();
                    if (monthAdded == null)
                    {
                        phaseDetailForm.ApplyDefaultValueIfNotSet(
                            nameof(JobCostChangeOrderItemDetail.MonthAdded),
                            lineItemForm.PropValue<string>((int)JobCostChangeOrderItem.V370_MonthAdded),
                            transaction);
                    }

                    var linePhaseFormPropKeys = new List<string>() {
                        nameof(JobCostChangeOrderItemDetail.UM),
                        nameof(JobCostChangeOrderItemDetail.PhaseGroup),
                    };

                    phaseDetailForm.ActivateFormProperties(linePhaseFormPropKeys);
                    var linePhaseResponse = phaseDetailForm.Save(transaction);

                    // Item1 is the save result and Item3 carries the errors; returning here skips
                    // Commit, so disposing the transaction rolls back the form work.
                    if (!linePhaseResponse.Item1)
                    {
                        return QueuedActionHandlerOutcome.Failed(linePhaseResponse.Item3.ConvertToDefaultActionErrorResponse());
                    }

                    // Cache changes are built from the looked-up key, not from the input, and need
                    // the item's parent KeyID, read inside the same transaction.
                    var jccoId = lineItemKey.Value<int>("JCCo");
                    var key = lineItemKey.ToObject<ChangeOrderNaturalKey>();

                    var acoItemKeyId = await ChangeOrderData.ParentKeyId(lineItemKey.Value<int>("KeyID"), transaction);
                    var actionCacheChanges = GetCacheChanges(jccoId, key, acoItemKeyId);

                    // Commit comes after all reads, so a failure while building cache changes
                    // still rolls back the new phase line.
                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(
                        data: inputKey,
                        cacheChanges: actionCacheChanges);
                }
                catch (InvalidOperationException e)
                {
                    // Reached when RetrieveLineItemKey finds no line item, but any other
                    // InvalidOperationException in the try is also reported as Not Found.
                    Logger.Warn(e.Message, e);
                    return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                }
                catch (SqlException ex)
                {
                    Logger.Error(ex.Message, ex);
                    // SQL errors whose message contains the batch-aborted text are classed as Bad
                    // Request; all others are classed as Unexpected Error.
                    return ActionFailed(
                        ex.Message,
                        "",
                        (ex.Message.Contains("The batch has been aborted.")) ? "Bad Request" : "Unexpected Error");
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message, e);
                    return ActionFailed(
                        e.Message,
                        "Unexpected Error",
                        "Unexpected Error");
                }
            }
        }


        /// <summary>
        /// Turns a null lookup result into an exception, so the caller's catch reports it as a Not
        /// Found outcome.
        /// </summary>
        private async Task<JObject> RetrieveLineItemKey(JObject inputKey, IDbTransaction transaction)
        {
            var lineItemKeyResults = await ChangeOrderData.GetLineKey(JObject.FromObject(inputKey), transaction);
            if (lineItemKeyResults == null)
            {
                throw new InvalidOperationException();
            }

            return lineItemKeyResults;
        }
    }
}
