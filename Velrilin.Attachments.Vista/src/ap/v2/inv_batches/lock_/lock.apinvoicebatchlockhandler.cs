/*
 * Locks an AP Entry batch in the APHB table for a queued action by running Locker.Lock inside one
 * database transaction. The input JSON is read as LockInput before any connection opens, so bad
 * JSON throws out of the method instead of becoming a failed outcome. Only a successful lock
 * commits. Either catch returns a failed outcome, and leaving the using block ends the transaction
 * uncommitted.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Core.Client;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using GnetLogger;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches.lock_
{
    public class ApInvoiceBatchLockHandler : ActionHandlerBase
    {
        private const string Source = "AP Entry";
        private const string Table = "APHB";

        public ApInvoiceBatchLockHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var lockInput = JsonConvert.DeserializeObject<LockInput>(actionInstance.InputJson);

            // Source and Table are the same constants the unlock handler passes to its Locker.
            Locker locker = new Locker(this.SystemConfig, this.Logger, Source, Table);

            using (var conn = GetOpenConnection())
            {
                using (var transaction = conn.BeginTransaction())
                {

                    try
                    {
                        var result = await locker.Lock(lockInput, transaction);
                        transaction.Commit();
                        return QueuedActionHandlerOutcome.Successful(result, null);
                    }
                    catch (LockException ex)
                    {
                        // LockException is caught ahead of the general Exception handler, so its
                        // message reaches the caller unchanged, while every other error gets an
                        // "Unexpected Error" prefix.
                        this.Logger.Error($"Lock Error: {ex.Message}");
                        return ActionFailed(ex.Message, "", "Unexpected Error");
                    }
                    catch (Exception ex)
                    {
                        var err = $"Unexpected Error: {ex.Message}";
                        this.Logger.Error(err);
                        return ActionFailed(err, "", "Unexpected Error");
                    }
                }
            }
        }
    }
}
