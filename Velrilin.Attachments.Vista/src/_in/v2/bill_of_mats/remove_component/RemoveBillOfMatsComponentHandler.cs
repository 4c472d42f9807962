/*
 * Deletes one bill-of-materials component and reports cache changes for its parent header. The
 * handler opens its own connection and transaction instead of using a form. It looks up the
 * component by the natural key in "__key", derives the parent key from the loaded row, resolves
 * the parent KeyID, and deletes the component. Cache changes are gathered before the transaction
 * commits. Any exception is logged and returned as a failed action.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats.remove_component
{
    public class RemoveBillOfMatsComponentHandler : ActionHandlerBase
    {
        public RemoveBillOfMatsComponentHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (var conn = GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {

                    var objectKeyFromInput = JObject.Parse(actionInstance.InputJson)["__key"].ToObject<BillOfMatsComponentKey>();

                    // This lookup runs inside the transaction that the delete will use.
                    var keyOfBillInputObject = await BillOfMatsServices.LoadBillOfMatComponentKeyAsync(objectKeyFromInput, transaction);

                    if (keyOfBillInputObject == null || keyOfBillInputObject.KeyID == null)
                    {
                        return ActionFailed(transaction, "No records for provided key found in Vista DB", "", "Not Found");
                    }

                    // The parent header key is copied from the loaded component row, not from the
                    // input.
                    var keyOfBillMat = new BillOfMatsKey
                    {
                        INCo = keyOfBillInputObject.INCo,
                        LocGroup = keyOfBillInputObject.LocGroup,
                        MatlGroup = keyOfBillInputObject.MatlGroup,
                        FinMatl = keyOfBillInputObject.FinMatl
                    };

                    // The parent KeyID is resolved before the delete, so the lookup does not
                    // depend on the component row still existing.
                    var KeyIDBillMat = BillOfMatsServices.GetBillOfMatsKeyId(keyOfBillMat, SystemConfig, Logger);

                    await BillOfMatsServices.DeleteBillOfMatComponent(keyOfBillInputObject.KeyID, transaction);

                    var cacheChanges = await BillOfMatsServices.GetCacheChangesAsync(KeyIDBillMat, SystemConfig, Logger);

                    // Commit is the last database step. If anything throws before it, disposing
                    // the transaction rolls back the delete.
                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(new ChangeRemoveActionSuccessOutput(), cacheChanges);
                }

            }
            catch (Exception e)
            {
                // Exceptions are logged at warning level and returned as a "Bad Request" failure
                // with the message and stack trace.
                Logger.Warn(e.Message, e);
                return ActionFailed(e.Message, e.StackTrace,"Bad Request");
            }
        }

    }
}
