/*
 * Parses the queued action's input JSON into a change order request and runs the whole create on
 * one open connection and transaction. Validation, default formatting and every insert read and
 * write through that transaction, and it is committed only after the last insert succeeds.
 * Validation errors end the action early with one error per failed member; any exception is logged
 * and turned into a failed outcome. On success the outcome carries the response, with every new
 * KeyID, and a cache change that records the response as one inserted row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request;
using Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Response;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler
{
    /// <summary>
    /// Creates an approved contract change order ("Viewpoint/jc/1/change_order/create"): the
    /// header (JCOH), the new contract items it brings (JCCI), its items (JCOI) and their phase
    /// details (JCOD), in one transaction. The request is validated, then given Viewpoint's default
    /// formatting (job and contract formats, next ACO sequence and number, item padding, UM casing).
    /// </summary>
    public class CreateContractChangeOrderActionHandler : ActionHandlerBase
    {
        public CreateContractChangeOrderActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Returns a failed outcome instead of throwing, either through ActionFailed for validation
        /// errors or through the catch block for anything else, including a bad input JSON or a SQL
        /// error.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var request = JObject.Parse(actionInstance.InputJson).ToObject<CreateContractChangeOrderRequest>();

                // The transaction is disposed without Commit on every early return or exception,
                // and SqlTransaction rolls back uncommitted work when disposed, so a header is
                // never left without its items.
                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // The validator gets the transaction so its lookups see the same database
                    // state the inserts will run against; it hands back the request to carry
                    // forward along with the errors.
                    var (validationResults, validated) = new ContractChangeOrderValidator().Validate(request, trans);
                    if (validationResults.Any())
                    {
                        // Each validation result becomes one ActionError whose Source lists only
                        // that result's member name, e.g. a missing Job gives Text = its message
                        // and Source = ["Job"].
                        return ActionFailed(trans, validationResults.Select(v => new ActionError { Text = v.ErrorMessage, Source = new List<string> { v.MemberName } }).ToList(), "Bad Request");
                    }

                    // Formatting comes after validation and before Insert, and Insert writes the
                    // formatted request, so the ACO number, sequence and padded items it fills in
                    // are the values stored and echoed back.
                    var formatted = new ContractChangeOrderDefaultFormatter(Logger).ApplyViewpointDefaultFormatting(validated, trans, DatabaseMutator);
                    var response = Insert(formatted, conn, trans);
                    trans.Commit();

                    // The cache changes are built from the response, so cached data holds the
                    // KeyIDs just generated.
                    return QueuedActionHandlerOutcome.Successful(response, GetCacheChanges(actionInstance, response));
                }
            }
            catch (Exception ex)
            {
                // The action instance id in the message lets the log entry and the failure payload
                // be matched; the exception text is appended only to the payload.
                var message = $"An error occured in {nameof(CreateContractChangeOrderActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(message, ex);
                return QueuedActionHandlerOutcome.Failed(new { error = message + " " + ex.Message });
            }
        }

        /// <summary>
        /// Inserts the header into bJCOH first, then each new contract item into bJCCI, then each
        /// change order item into bJCOI followed by its phase details in bJCOD. Every statement
        /// uses OUTPUT INSERTED.KeyID with ExecuteScalar&lt;long&gt;, so each response entry gets
        /// the key of the row it created.
        /// </summary>
        private static CreateContractChangeOrderResponse Insert(CreateContractChangeOrderRequest request, SqlConnection conn, SqlTransaction trans)
        {
            var response = new CreateContractChangeOrderResponse
            {
                JcCo = request.JcCo,
                Job = request.Job,
                ApprovedChangeOrderNumber = request.ApprovedChangeOrderNumber,
                ApprovedChangeOrderSequence = request.ApprovedChangeOrderSequence,
                ContractItems = new List<CreateContractItemResponse>(),
                Items = new List<CreateContractChangeOrderItemResponse>()
            };

            // InternalExternal is sent as its ToString form rather than its raw value, and the
            // header's KeyID becomes the response's KeyId.
            response.KeyId = conn.ExecuteScalar<long>(@"INSERT INTO bJCOH (JCCo, Job, ACO, ACOSequence, Contract, Description, IntExt, ChangeDays, NewCmplDate, ApprovalDate, ApprovedBy, BillGroup, Notes)
                OUTPUT INSERTED.KeyID
                VALUES (@JcCo, @Job, @ApprovedChangeOrderNumber, @ApprovedChangeOrderSequence, @Contract, @Description, @InternalExternal, @ChangeDays, @NewCompletionDate, @ApprovalDate, @ApprovedBy, @BillGroup, @Notes)",
                new
                {
                    request.JcCo, request.Job, request.ApprovedChangeOrderNumber, request.ApprovedChangeOrderSequence, request.Contract, request.Description,
                    InternalExternal = request.InternalExternal.ToString(), request.ChangeDays, request.NewCompletionDate, request.ApprovalDate, request.ApprovedBy, request.BillGroup, request.Notes
                }, trans);

            // New contract items are keyed by the request's company and contract, not the job, and
            // their BillType, InitializeSubcontractors and InitAsZero are stored as strings.
            foreach (var item in request.NewContractItems)
            {
                response.ContractItems.Add(new CreateContractItemResponse
                {
                    ContractItem = item.ContractItem,
                    KeyId = conn.ExecuteScalar<long>(@"INSERT INTO bJCCI (JCCo, Contract, Item, Description, Department, UM, RetainPCT, StartMonth, MarkUpRate, BillGroup, BillDescription, BillType, InitSubs, InitAsZero, TaxGroup)
                        OUTPUT INSERTED.KeyID
                        VALUES (@JcCo, @Contract, @ContractItem, @Description, @Department, @Um, @Retainage, @StartMonth, @MarkUpRate, @BillGroup, @BillDescription, @BillType, @InitializeSubcontractors, @InitAsZero, @TaxGroup)",
                        new
                        {
                            request.JcCo, request.Contract, item.ContractItem, item.Description, item.Department, item.Um, item.Retainage, item.StartMonth, item.MarkUpRate, item.BillGroup, item.BillDescription,
                            BillType = item.BillType.ToString(), InitializeSubcontractors = item.InitializeSubcontractors.ToString(), InitAsZero = item.InitAsZero.ToString(), item.TaxGroup
                        }, trans)
                });
            }

            // Each change order item row reuses the header's company, job and ACO number, adding
            // only its own item number, so it links to the header inserted above.
            foreach (var item in request.Items)
            {
                var itemResponse = new CreateContractChangeOrderItemResponse
                {
                    ApprovedChangeOrderItemNumber = item.ApprovedChangeOrderItemNumber,
                    ContractItem = item.ContractItem,
                    PhaseDetails = new List<CreatePhaseDetailResponse>(),
                    KeyId = conn.ExecuteScalar<long>(@"INSERT INTO bJCOI (JCCo, Job, ACO, ACOItem, Contract, Item, Description, ApprovedMonth, ContractUnits, ContUnitPrice, ContractAmt, BillGroup, ChangeDays, Notes)
                        OUTPUT INSERTED.KeyID
                        VALUES (@JcCo, @Job, @ApprovedChangeOrderNumber, @ApprovedChangeOrderItemNumber, @Contract, @ContractItem, @Description, @ApprovedMonth, @ContractUnits, @ContractUnitPrice, @ContractAmount, @BillGroup, @ChangeDays, @Notes)",
                        new
                        {
                            request.JcCo, request.Job, request.ApprovedChangeOrderNumber, item.ApprovedChangeOrderItemNumber, request.Contract, item.ContractItem, item.Description,
                            item.ApprovedMonth, item.ContractUnits, item.ContractUnitPrice, item.ContractAmount, item.BillGroup, item.ChangeDays, item.Notes
                        }, trans)
                };

                // A null PhaseDetails list is treated as empty, which leaves the item's response
                // with an empty PhaseDetails list rather than null.
                foreach (var detail in item.PhaseDetails ?? Enumerable.Empty<CreatePhaseDetailRequest>())
                {
                    itemResponse.PhaseDetails.Add(new CreatePhaseDetailResponse
                    {
                        PhaseGroup = detail.PhaseGroup,
                        Phase = detail.Phase,
                        CostType = detail.CostType,
                        KeyId = conn.ExecuteScalar<long>(@"INSERT INTO bJCOD (JCCo, Job, ACO, ACOItem, PhaseGroup, Phase, CostType, MonthAdded, UM, UnitCost, EstUnits, EstHours, EstCost)
                            OUTPUT INSERTED.KeyID
                            VALUES (@JcCo, @Job, @ApprovedChangeOrderNumber, @ApprovedChangeOrderItemNumber, @PhaseGroup, @Phase, @CostType, @MonthAdded, @Um, @UnitCost, @EstUnits, @EstHours, @EstCost)",
                            new
                            {
                                request.JcCo, request.Job, request.ApprovedChangeOrderNumber, item.ApprovedChangeOrderItemNumber, detail.PhaseGroup, detail.Phase, detail.CostType,
                                detail.MonthAdded, detail.Um, detail.UnitCost, detail.EstUnits, detail.EstHours, detail.EstCost
                            }, trans)
                    });
                }

                // The item is added only after its phase details, so an exception partway leaves
                // no half-filled entry in the response.
                response.Items.Add(itemResponse);
            }

            return response;
        }

        /// <summary>
        /// Builds one cache entry keyed "code/version/data/urlPart" from the action's system
        /// interface and data object, e.g. code "Viewpoint", version "1" and UrlPart
        /// "jc/change_orders" give "Viewpoint/1/data/jc/change_orders". Its value is a JSON array
        /// holding a single object with action "insert" and the whole response as data.
        /// </summary>
        private static object GetCacheChanges(ActionInstance actionInstance, CreateContractChangeOrderResponse response)
        {
            var cacheDataKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { new { action = "insert", data = response } }) } };
        }
    }
}
