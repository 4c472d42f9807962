/*
 * Deletes one change order line phase row from JCOD, identified by the input's __key. The key is
 * either a KeyID or the company, job, ACO, ACO item, phase and cost type. The key is first
 * resolved to the stored row, and the owning change order is looked up for the cache changes. The
 * row is then deleted by its natural key in the same transaction, which commits only when a row
 * was removed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.change_orders._Model;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;


namespace Velrilin.Attachments.Vista.jc.v2.change_orders.remove_line_phase
{
    public class RemoveChangeOrderLinePhaseHandler : ChangeOrderActionHandlerBase
    {

        public RemoveChangeOrderLinePhaseHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Each exception type maps to its own failed outcome. SQL errors get a fixed message,
        /// lookup failures get Not Found, and anything else returns its message and stack trace.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                var entryObject = JObject.Parse(actionInstance.InputJson);

                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {

                    // The returned key is the stored row, so its KeyID and natural key fields are
                    // filled even when the input gave only one form.
                    var key = GetKey(entryObject, tran);
                    // The owning change order is read while the phase row still exists, before the
                    // delete below.
                    var change = await ChangeOrderData.GetChangeOrderKeyByLinePhase(key.KeyID, tran);

                    // The delete uses the natural key columns of the resolved row rather than its
                    // KeyID.
                    var removePhaseResult = RemovePhase(key, tran);
                    if (!removePhaseResult)
                    {
                        return ActionFailed(tran, "No records for provided key found in Vista DB", "", "Not Found");
                    }

                    // The cache changes target the parent change order's KeyID, not the deleted
                    // phase row's.
                    var cacheChanges = GetCacheChanges(change.JCCo, change, change.KeyID);

                    tran.Commit();

                    return QueuedActionHandlerOutcome.Successful(new { success = true }, cacheChanges);
                }
            }
            catch (SqlException ex)
            {
                Logger.Warn(ex.Message, ex);
                return ActionFailed("Could not delete change order line phase.");
            }
            catch (InvalidOperationException ex)
            {
                // This covers the missing-key and no-row cases thrown by GetKey, and Dapper's
                // exception when more than one JCOD row matches.
                Logger.Warn(ex.Message, ex);
                return ActionFailed("No records for provided key found in Vista DB", errorCode: "Not Found");

            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message, ex);
                return ActionFailed(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Reports true only when at least one JCOD row was deleted. LTRIM ignores leading spaces
        /// in Job, ACO, ACOItem and Phase, while CostType must match exactly.
        /// </summary>
        private static bool RemovePhase(ChangeOrderLinePhaseKey changeOrderKey, IDbTransaction transaction)
        {
            var sql = @"DELETE FROM [JCOD] WHERE JCCo = @JCCo AND LTRIM(Job)= LTRIM(@Job) AND LTRIM(ACO) = LTRIM(@ACO) AND LTRIM(ACOItem) = LTRIM(@ACOItem)  AND LTRIM(Phase) = LTRIM(@Phase) AND CostType = @CostType ";

            var rowsDeleted = transaction.Connection.Execute(sql, changeOrderKey, transaction);
            return rowsDeleted > 0;
        }

        /// <summary>
        /// Both a missing __key and a key with no matching JCOD row throw
        /// InvalidOperationException, which the handler reports as Not Found.
        /// </summary>
        private ChangeOrderLinePhaseKey GetKey(JObject entryObject, IDbTransaction transaction)
        {
            var changeOrderKey = entryObject.SelectToken("__key").ToObject<ChangeOrderLinePhaseKey>();
            if (changeOrderKey == null)
            {
                throw new InvalidOperationException();
            }

            var changeOrderLinePhaseKeyId = GetChangeOrdersLinePhaseKeyId(changeOrderKey, transaction);

            if (changeOrderLinePhaseKeyId == null)
            {
                throw new InvalidOperationException();
            }

            return changeOrderLinePhaseKeyId;
        }


        private ChangeOrderLinePhaseKey GetChangeOrdersLinePhaseKeyId(ChangeOrderLinePhaseKey changeOrderKey, IDbTransaction transaction)
        {

            // A nonzero KeyID selects by KeyID alone; for example, KeyID 7 gives "KeyID = @KeyID".
            // A KeyID of 0 falls back to matching all six natural key columns.
            var condition = changeOrderKey.KeyID != 0
                ? "KeyID = @KeyID"
                : "JCCo = @JCCo AND LTRIM(Job)= LTRIM(@Job) AND LTRIM(ACO) = LTRIM(@ACO) AND LTRIM(ACOItem) = LTRIM(@ACOItem) AND LTRIM(Phase) = LTRIM(@Phase) AND CostType = @CostType";

            // Only the two fixed condition fragments are joined into the SQL. All values are
            // passed as Dapper parameters from the key object.
            var sql = "SELECT KeyID, JCCo, Job, ACO, ACOItem, Phase, CostType FROM [JCOD] NOLOCK WHERE " + condition;

            return transaction.Connection.QuerySingleOrDefault<ChangeOrderLinePhaseKey>(sql, changeOrderKey, transaction);
        }
    }
}
