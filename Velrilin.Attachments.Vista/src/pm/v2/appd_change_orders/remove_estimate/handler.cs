/*
 * Deletes one estimate row from an approved change order line and reports cache changes for that
 * line and, when present, for its pending change order. The "__key" input is resolved by KeyID
 * when it is non-zero, or by natural key when it is 0. The stored row then replaces the input key
 * so that later steps use database values. The form is loaded with the row's KeyID before the
 * delete, and any exception is logged and returned as an unexpected error.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using ActionSuccess = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models.ActionSuccess;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.remove_estimate
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>>
            HandleQueuedActionAsync(Form form, System.Data.IDbTransaction transaction, JObject inputObject)
        {
            try {
                AcoLineEstimateKey inputKey = inputObject["__key"].ToObject<AcoLineEstimateKey>(); 
                JObject estimateData = null;

                // A KeyID of 0 means the caller sent only the natural key; any other value,
                // including a negative one, goes to the KeyID lookup.
                if (inputKey.KeyID == 0) {
                    estimateData = EstimateDetailsDataAccess.QueryByNaturalKey(inputKey, transaction);
                }
                else {
                    estimateData = EstimateDetailsDataAccess.QueryByKeyID(inputKey.KeyID, transaction);
                }

                // Both lookups report a missing row as null, which becomes not found.
                if (estimateData == null) {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }

                // Overwrites the caller's key with the stored row's values, including its KeyID.
                inputKey = estimateData.ToObject<AcoLineEstimateKey>();

                PcoKey pcoKey = null;
                // A PCO key is built only when both PCOType and PCO are non-empty. For example, a
                // row with PCOType set but an empty PCO leaves pcoKey null, so only the line is
                // reported.
                if (!string.IsNullOrEmpty(estimateData["PCOType"]?.ToString()))
                {
                    if (!string.IsNullOrEmpty(estimateData["PCO"]?.ToString()))
                    {
                        pcoKey = estimateData.ToObject<PcoKey>();
                    }
                }

                // A stored row whose KeyID is 0 or below is rejected, and the raw input is echoed
                // in the error.
                if (inputKey.KeyID <= 0)
                {
                    return BadRequest().WithError("KeyID", $"Unexpected input: {inputObject}");
                }

                // Load the form data which validates that the row exists and also populates the “previous” data.
                var (success, errorMessage) = form.Load(inputKey.KeyID, transaction);
                if (!success)
                {
                    // The form's own message explains why loading failed.
                    return BadRequest().WithError("__key", errorMessage);
                }

                // Reached only after the form load succeeded, so the row is known to exist.
                EstimateDetailsDataAccess.Delete(inputKey, transaction);
                
                // Return success response.
                return ActionSuccessful(inputKey, pcoKey);
            }
            catch (Exception ex) {
                Logger.Error(ex.Message, ex);
                // This also covers a missing "__key", which makes ToObject throw on a null token.
                return UnexpectedError().WithError(ex.Message);
            }
        }


        protected override Form CreateForm(System.Data.IDbTransaction transaction)
        {
            // Estimate rows use their own form definition rather than the change order form.
            return new EstimateFormDataHandler().CreateForm(transaction);
        }

        /// <summary>
        /// Handles the successful response case for the "upsert" action.
        /// </summary>
        private FormResult<ActionSuccess, ActionErrorResponseV1> ActionSuccessful(AcoLineEstimateKey acoLineKey, PcoKey pcoKey = null)
        {
            var returnModel = new ActionSuccess { Success = true};
            // The list stays empty when there is no PCO, so the builder receives the line key
            // alone.
            List<PcoKey> pcoKeys = new List<PcoKey>();
            if (pcoKey != null)
            {
                pcoKeys.Add(pcoKey);
            }
            var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(acoLineKey, pcoKeys, "upsert");
            return Success(returnModel, cacheChanges);
        }
    }
}
