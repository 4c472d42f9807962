/*
 * Deletes one pending change order line estimate record, identified by the "__key" object in the
 * queued input. HandleQueuedActionAsync finds the record by KeyID or by natural key, then loads
 * the form for it. It checks that the parent line is not approved and that the
 * vspPMPCODetailItemCOInfo procedure allows the delete, and only then removes the PMOL row. The
 * lookups, checks and delete all run on the supplied transaction. On success, the parent pending
 * change order and its job phases are returned as "upsert" cache changes. Action errors and
 * unexpected exceptions become failed results instead of propagating.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.remove_estimate
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        private readonly ILogger _logger;
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _logger = logger;
        }

        /// <summary>
        /// Each call builds a new estimate form data handler with this handler's logger.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            var formDataHandler = new EstimateFormDataHandler(_logger);
            return formDataHandler.CreateForm(transaction);
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = inputObject["__key"];
                var lineEstimateKey = key.ToObject<PcoLineEstimateKey>();

                JObject foundEstimate = null;
                // A KeyID of 0 means the caller gave only the natural key fields, so the lookup
                // uses those; otherwise the KeyID alone is used.
                if (lineEstimateKey.KeyID == 0)
                {
                    foundEstimate = PcoLineEstimateData.GetPCOLineEstimate(lineEstimateKey, transaction);
                }
                else
                {
                    foundEstimate = PcoLineEstimateData.GetPCOLineEstimate(lineEstimateKey.KeyID, transaction);
                }

                if (foundEstimate == null)
                {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }

                // Replaces the input key with the stored record's values, so later steps use the
                // database's KeyID and natural key fields even when only one kind was supplied.
                lineEstimateKey = foundEstimate.ToObject<PcoLineEstimateKey>();

                // Rejects a found record whose KeyID is not positive; the whole input is echoed in
                // the error text.
                if (lineEstimateKey.KeyID <= 0)
                {
                    return BadRequest().WithError("KeyID", $"Unexpected input: {inputObject}");
                }

                // Loads the form for the estimate's KeyID; any load error is reported against
                // "__key".
                var (success, error) = form.Load(lineEstimateKey.KeyID, transaction);
                if (!success)
                {
                    return BadRequest().WithError("__key", error);
                }

                // The parent line is found from the estimate's natural key fields, and its KeyID
                // drives the approval and delete checks.
                JObject foundLine = PcoLinesData.GetLineByNaturalKey(lineEstimateKey, transaction);
                PcoLineKey lineKey = foundLine.ToObject<PcoLineKey>();

                var isLineApproved = await PcoLinesData.IsLineApproved(lineKey.KeyID, transaction);

                // Approved lines are rejected before the stored procedure is called.
                if (isLineApproved)
                {
                    return BadRequest().WithError("Status", "This pending change order item is approved.");
                }

                var (message, isValidToDelete) = CanDeleteLine(lineKey.KeyID, lineEstimateKey.KeyID, transaction);

                // The procedure's own message is returned as the error text.
                if (isValidToDelete == false)
                {
                    return BadRequest().WithError(message);
                }

                // Reached only after every check above has passed.
                await Delete(lineEstimateKey, transaction);

                // The estimate key is passed on as the order key; GetCacheChanges then overwrites
                // its KeyID with the order's KeyID.
                return ActionSuccessful(lineEstimateKey);
            }
            catch (ActionErrorException ex)
            {
                // Errors raised as ActionErrorException keep their own response instead of the
                // generic one below.
                return Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and reported with its message under the
                // "Unexpected Error" code.
                Logger.Error(ex.Message, ex);
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError> { new ActionError { Text = ex.Message } },
                });
            }
        }

        /// <summary>
        /// The parent order is re-read and reported with "upsert", since only an estimate under it
        /// was deleted.
        /// </summary>
        private FormResult<ActionSuccess, ActionErrorResponseV1> ActionSuccessful(PcoLineEstimateKey pcoLineKey)
        {
            var builder = new SuccessResponseBuilder(this.SystemConfig, this.Logger);
            var cacheChanges = builder.GetCacheChanges(pcoLineKey, "upsert");
            var successResponseData = new ActionSuccess { Success = true };
            return Success(successResponseData, cacheChanges);
        }

        private static (string, bool) CanDeleteLine(long pmoiKey, long pmolKey, IDbTransaction transaction)
        {
            var parms = new DynamicParameters();
            parms.Add("@PMOIKeyId", value: pmoiKey, dbType: DbType.Int64, direction: ParameterDirection.Input);
            parms.Add("@PMOLKeyId", value: pmolKey, dbType: DbType.Int64, direction: ParameterDirection.Input);
            parms.Add("@ValidToDelete", dbType: DbType.Boolean, direction: ParameterDirection.Output);
            parms.Add("@Msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parms.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            transaction.Connection.Execute("vspPMPCODetailItemCOInfo", parms, transaction, commandType: System.Data.CommandType.StoredProcedure);

            return (parms.Get<string>("@Msg"), parms.Get<bool>("@ValidToDelete"));
        }

        private static async Task Delete(PcoLineEstimateKey key, IDbTransaction transaction)
        {
            // Dapper binds @KeyID from the key object's KeyID property, so only the estimate row
            // with that KeyID is removed.
            var query = @"DELETE FROM [PMOL] 
                    WHERE [KeyID] = @KeyID";

            await transaction.Connection.ExecuteAsync(query, key, transaction);
        }
    }
}
