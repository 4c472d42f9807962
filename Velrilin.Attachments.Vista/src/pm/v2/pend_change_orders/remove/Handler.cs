/*
 * Deletes a pending change order and all its dependent rows inside the caller's transaction, then
 * reports a matching cache delete. The record is found from the __key object, by KeyID when one is
 * given and by natural key otherwise; a missing record yields NotFound, and a change order with
 * any approved item is refused. ActionErrorException failures return their own error response,
 * while any other exception is logged and returned as an Unexpected Error failure.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System;
using System.Data;
using System.Threading.Tasks;
using Dapper;

#nullable enable

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.remove
{
    public class Handler: FormBasedActionHandler<ActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject jsonObject)
        {
            var key = jsonObject["__key"]!;
            try
            {
                // read existing data
                var keyObj = GetPcoFromKeyObject(key, transaction);
                if (keyObj is null)
                {
                    return NotFound().WithError("No records for provided key found in Vista DB");
                }

                // Every delete below selects rows by this KeyID, so a non-positive value is
                // rejected as an input error.
                if (keyObj.KeyID <= 0)
                {
                    throw new ActionErrorException("KeyID", $"Unexpected input: {jsonObject}");
                }

                // validation
                var approvedItemCount = await QueryApprovedItemCount(keyObj.KeyID, transaction);

                // Any approved item blocks the whole delete, and nothing has been removed at this
                // point.
                if (approvedItemCount > 0)
                {
                    throw new ActionErrorException("Status", $"There are {approvedItemCount} approved item(s) for this pending change order.");
                }

                // delete the record
                await DeleteChildren("PMOL", keyObj.KeyID, transaction);
                await DeleteChildren("PMOM", keyObj.KeyID, transaction);
                await DeleteChildren("PMOA", keyObj.KeyID, transaction);
                await DeleteChildren("PMOI", keyObj.KeyID, transaction);
                // The header goes last because each DeleteChildren call finds its rows by joining
                // to PMOP on KeyID; deleting PMOP first would leave those joins with nothing to
                // match.
                await Delete(keyObj.KeyID, transaction);

                var success = new ActionSuccess
                {
                    Success = true
                };
                // The cache entry is removed by the key keyid/{KeyID}, so KeyID 42, for example,
                // gives keyid/42 in the pending change orders store.
                return Success(success, DeleteFromCache(keyObj.KeyID));
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                // Unlike ActionErrorException, these exceptions carry no prepared response, so the
                // message is logged and wrapped as the single error text.
                Logger.Error(ex.Message, ex);
                return Failed(new ActionErrorResponseV1 {Code = "Unexpected Error", Errors = new List<ActionError> { new ActionError { Text = ex.Message } }});
            }
        }

        private Dictionary<string, List<CacheChange>> DeleteFromCache(long keyId) => new Dictionary<string, List<CacheChange>>
        {
            { "pm/2/data/pend_change_orders", new List<CacheChange>(1) { new CacheChange { Key = $"keyid/{keyId}", Operation = "delete" } } }
        };

        /// <summary>
        /// A non-null KeyID in the key takes precedence and is looked up directly; otherwise the
        /// whole token is read as a natural key. Returns null when the lookup finds no change
        /// order.
        /// </summary>
        private PcoKey? GetPcoFromKeyObject(JToken key, IDbTransaction transaction)
        {
            // use KeyID field if present
            if (key.Value<long?>("KeyID") is { } keyId)
            {
                var keyChange = PcoData.GetPendingChangeOrderByKeyID(keyId, transaction);
                return keyChange is null ? null : new PcoKey(keyChange);
            }
            var pendingChangeOrder = PcoData.GetPendingChangeOrderByNaturalKey(new PcoKey(key), transaction);

            if (pendingChangeOrder is not null) return new PcoKey(pendingChangeOrder);

            return null;
        }

        /// <summary>
        /// Counts items marked Approved = 'Y' that belong to the header with this KeyID, joined on
        /// the four natural key columns.
        /// </summary>
        private async Task<int?> QueryApprovedItemCount(long keyId, IDbTransaction transaction)
        {
            return await transaction.Connection.ExecuteScalarAsync<int>(@"
                    SELECT COUNT(0)
                    FROM PMOI i WITH (NOLOCK) JOIN PMOP p ON
                        i.PMCo = p.PMCo AND
                        i.Project = p.Project AND
                        i.PCOType = p.PCOType AND
                        i.PCO = p.PCO
                    WHERE p.KeyID = @keyId AND Approved = 'Y'
                ", new { keyId }, transaction);
        }

        private async Task Delete(long keyId, IDbTransaction transaction)
        {
            await transaction.Connection.ExecuteAsync("DELETE FROM PMOP WHERE KeyID = @keyId", new { keyId }, transaction);
        }

        /// <summary>
        /// Called only with fixed child table names, which are inserted as text; rows are found
        /// through their PMOP header on the four key columns, so the header must still exist.
        /// </summary>
        private async Task DeleteChildren(string tableName, long keyId, IDbTransaction transaction)
        {
            await transaction.Connection.ExecuteAsync($@"
                    DELETE c
                    FROM {tableName} c JOIN PMOP p ON
                        c.PMCo = p.PMCo AND
                        c.Project = p.Project AND
                        c.PCOType = p.PCOType AND
                        c.PCO = p.PCO
                    WHERE p.KeyID = @keyId
                ", new { keyId }, transaction);
        }

        /// <summary>
        /// The form is built by ItemFormDataHandler within the same transaction.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            var formDataHandler = new ItemFormDataHandler(SystemConfig, Logger);
            return formDataHandler.CreateForm(transaction);
        }
    }
}
