/*
 * Runs a queued unlock action on a PR Entry batch in PRTB, mirroring the lock handler. LockInput
 * is read from the action's JSON, and Locker.Unlock runs inside a new transaction on a fresh
 * connection. The transaction is committed only after the unlock returns, and its result is
 * wrapped as a successful outcome. Lock errors and unexpected errors are logged and turned into
 * failed outcomes.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.unlock
{
    public class PrTimeBatchesUnlock : ActionHandlerBase
    {
        private const string Source = "PR Entry";
        private const string Table = "PRTB";

        public PrTimeBatchesUnlock(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }


        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var args = JsonConvert.DeserializeObject<LockInput>(actionInstance.InputJson);
            var locker = new Locker(SystemConfig, Logger, Source, Table);

            using (var conn = GetOpenConnection())
            using (var transaction = conn.BeginTransaction())
            {
                // Commit comes after the await, so a throwing Unlock leaves the transaction
                // uncommitted when the using block disposes it.
                try
                {
                    var unlockResult = await locker.Unlock(args, transaction);
                    transaction.Commit();
                    return QueuedActionHandlerOutcome.Successful(unlockResult);
                }
                catch (LockException e)
                {
                    // The LockException message is passed through unchanged. Other exceptions get
                    // an "Unexpected Error:" prefix below.
                    Logger.Error($"Lock Error: {e.Message}");
                    return ActionFailed(e.Message, "", "Unexpected Error");
                }
                catch (Exception e)
                {
                    var msg = $"Unexpected Error: {e.Message}";
                    Logger.Error(msg);
                    return ActionFailed(msg, "", "Unexpected Error");
                }
            }
        }
    }
}
