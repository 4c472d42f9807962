/*
 * Runs a queued lock action on a PR Entry batch in PRTB. The action's JSON is deserialized into
 * LockInput. A connection and transaction are opened, and a Locker built for this source and table
 * locks the batch. The transaction commits only when the lock call returns, and the lock result
 * becomes a successful outcome. A LockException gives a failed outcome with its own message, and
 * any other exception gives one prefixed "Unexpected Error"; both are logged.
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

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.lock_
{
    public class PrTimeBatchesLock : ActionHandlerBase
    {
        private const string Source = "PR Entry";
        private const string Table = "PRTB";

        public PrTimeBatchesLock(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }


        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Deserialization and Locker construction happen before the try, so malformed
            // InputJson escapes the method instead of becoming a failed outcome.
            var args = JsonConvert.DeserializeObject<LockInput>(actionInstance.InputJson);
            var locker = new Locker(SystemConfig, Logger, Source, Table);

            using (var conn = GetOpenConnection())
            using (var transaction = conn.BeginTransaction())
            {
                // On either exception the commit is skipped, and the transaction is disposed
                // uncommitted by the using block.
                try
                {
                    var lockResult = await locker.Lock(args, transaction);
                    transaction.Commit();
                    return QueuedActionHandlerOutcome.Successful(lockResult);
                }
                catch (LockException e)
                {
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
