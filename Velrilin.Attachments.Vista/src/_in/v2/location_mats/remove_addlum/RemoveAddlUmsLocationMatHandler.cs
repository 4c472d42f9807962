/*
 * Deletes an additional unit-of-measure row without a form, opening its own connection and
 * transaction. It parses the input, loads the row by its key and resolves the parent location
 * material's KeyID. It then deletes the row by its own KeyID, gathers the parent's cache changes
 * and commits. A missing row is reported as Not Found. Any exception is logged as a warning and
 * returned as Bad Request.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Dapper;
using Velrilin.Attachments.Vista;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista;
namespace Velrilin.Attachments.Vista._in.v2.location_mats.remove_addlum
{
    public class RemoveAddlUmsLocationMatHandler : ActionHandlerBase
    {
        public RemoveAddlUmsLocationMatHandler(ViewpointSystemConfig systemConfig, ILogger logger,
                     IOrganizationContext organizationContext) :
                     base(systemConfig, logger, organizationContext)
        { }
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Both are disposed when the method exits, so any return before Commit leaves the
                // delete uncommitted.
                using var connection = base.GetOpenConnection();
                using var transaction = connection.BeginTransaction();

                var inputObject = JObject.Parse(actionInstance.InputJson);
                var key = inputObject["__key"].ToObject<LocationMatAddUmKey>();
                var locationMat = await LocationMatServices.LoadLocationMatAddUmKeyAsync(key, transaction);
                if (locationMat == null)
                {
                    // This overload receives the transaction, unlike the one used in the exception
                    // path.
                    return ActionFailed(transaction, "No records for provided key found in Vista DB", "", "Not Found");
                }
                // The parent KeyID is resolved before the delete so it is still available for the
                // cache lookup afterwards.
                long locationMatKeyId = LocationMatServices.GetLocationMatsKeyId(locationMat, transaction);
                // The delete targets the additional-UM row's own KeyID, not the parent's.
                await LocationMatServices.DeleteLocationMatAddUm(locationMat.KeyID, transaction);
                // Cache changes are gathered before the commit and are not given the transaction.
                var cacheChanges = await LocationMatServices.GetCacheChangesAsync(locationMatKeyId, SystemConfig, Logger);
                transaction.Commit();
                return QueuedActionHandlerOutcome.Successful(new ChangeRemoveActionSuccessOutput(), cacheChanges);
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message, e);
                // Every exception, whatever its cause, is reported as "Bad Request" with its
                // message and stack trace.
                return ActionFailed(e.Message, e.StackTrace, "Bad Request");
            }
        }
    }
}
