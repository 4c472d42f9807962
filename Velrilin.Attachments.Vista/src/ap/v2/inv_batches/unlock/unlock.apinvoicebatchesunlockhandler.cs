/*
 * Releases the lock on an AP Entry batch in APHB for a queued action, working like the lock
 * handler but calling Locker.Unlock. The LockInput is deserialized outside the try, so malformed
 * input JSON throws instead of returning a failed outcome. The unlock is committed only when
 * Unlock returns; on any exception the transaction is disposed without a commit.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Core.Client;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches.unlock
{
    public class ApInvoiceBatchesUnlockHandler : ActionHandlerBase
    {
        private const string Source = "AP Entry";
        private const string Table = "APHB";

        public ApInvoiceBatchesUnlockHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var unlockInput = JsonConvert.DeserializeObject<LockInput>(actionInstance.InputJson);

            Locker locker = new Locker(this.SystemConfig, this.Logger, Source, Table);
            using (var conn = GetOpenConnection())
            {
                using (var transaction = conn.BeginTransaction())
                {
                    try
                    {
                        // The result object from Unlock becomes the payload of the successful
                        // outcome.
                        var result = await locker.Unlock(unlockInput, transaction);
                        transaction.Commit();
                        return QueuedActionHandlerOutcome.Successful(result, null);
                    }
                    catch (LockException ex)
                    {
                        // Unlock failures are logged with the same "Lock Error" prefix as lock
                        // failures, and the caller receives the exception message as is.
                        this.Logger.Error($"Lock Error: {ex.Message}");
                        return ActionFailed(ex.Message, "", "Unexpected Error");
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is wrapped as "Unexpected Error: " plus its message,
                        // and that one text is both logged and returned.
                        var err = $"Unexpected Error: {ex.Message}";
                        this.Logger.Error(err);
                        return ActionFailed(err, "", "Unexpected Error");
                    }
                }
            }
        }
    }
}
