/*
 * Deletes one EM work order item row from EMWI and returns cache changes for the work order that
 * contained it. The item's KeyID is taken directly from __key or looked up from its composite key.
 * The parent header's KeyID is then fetched, and the row is removed with a direct SQL DELETE
 * inside the caller's transaction. SQL errors are reported as a failed delete, and any other
 * exception returns its message on __key.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.work_orders.remove
{
    public class WorkOrderRemoveItemHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        private readonly WorkOrderServices _service;

        public WorkOrderRemoveItemHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _service = new WorkOrderServices(SystemConfig, Logger);
        }
        protected override Form CreateForm(IDbTransaction transaction)
        {
            // The form satisfies the handler contract, but HandleQueuedActionAsync never uses it;
            // the delete goes straight to the table.
            return FormFactory.LoadForm<Form>("EMWOEditItems", transaction, "EMCo");
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = await RetrieveItemKeyIdAsync(inputObject["__key"], transaction);

                if (!key.HasValue)
                {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }

                // For emwi component, we need to get what header record includes thie component.
                var headerKeyId = await _service.GetHeaderKeyIDOfLineItem(key, transaction);


                // Because we have to remove emwi file's specific item, we should send SQL query directly only for this one.
                await transaction.Connection.ExecuteAsync("DELETE FROM EMWI WHERE KeyID = @keyId", new { keyId = key }, transaction);


                // Cache changes are built from the header's KeyID, not from the deleted item's.
                var cacheChanges = _service.GetCacheChanges(headerKeyId);

                return Success(new ChangeRemoveActionSuccessOutput()
                {
                    Success = true
                }, cacheChanges);
            }
            catch (SqlException ex)
            { 
                // SqlException is caught ahead of the general handler so that database errors get
                // the "Could not delete work order" prefix.
                return UnexpectedError().WithError("__key", $"Could not delete work order: {ex.Message}");
            }
            catch (Exception ex)
            {
                return UnexpectedError().WithError("__key", ex.Message);
                
            }

        }

        private async Task<long?> RetrieveItemKeyIdAsync(JToken inputKey, IDbTransaction transaction)
        {
            var keyIdToken = inputKey[nameof(Vista3xScripts.EMWOEditItems.KeyID)];

            return keyIdToken != null ? keyIdToken.Value<long>() : await _service.GetWorkOrderItemKeyIdAsync(inputKey.ToObject<WorkOrderItemKey>(), transaction);
        }
    }
}
