/*
 * Deletes a job cost change order named by the __key object of the input JSON, inside one SQL
 * transaction. The key is parsed and checked for existence; when its KeyID is 0, it is resolved to
 * a KeyID before the delete. Only a delete that reports success is committed. Earlier returns
 * leave the transaction uncommitted, so disposing it rolls back. Cache changes are computed from
 * the KeyID after the commit.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.change_orders._Model;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.remove
{
    public class JcChangeOrdersRemoveHandler : ActionHandlerBase
    {
        public JcChangeOrdersRemoveHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Parsing happens before the using block, so malformed JSON reaches the outer
                // catch as UnexpectedError instead of Bad Request.
                var coKey = Newtonsoft.Json.Linq.JObject.Parse(actionInstance.InputJson)["__key"];
                using (var conn = GetOpenConnection())
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    bool result = false;
                    // A missing __key gives null here and a Bad Request outcome.
                    var key = coKey?.ToObject<ChangeOrderLineKey>();
                    if (key == null)
                    {
                        return ActionFailed("Could not parse JSON Input.", "", "Bad Request");
                    }
                    if (!ChangeOrderData.CheckIfChangeOrderExists(key, transaction))
                    {
                        return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                    }

                    // A nonzero KeyID in the input is used as is; 0 means the id is looked up from
                    // the other key fields.
                    var keyId = key.KeyID != 0 ? key.KeyID : ChangeOrderData.GetChangeOrderKeyID(key, transaction);

                    // A false result is reported as Bad Request, and the transaction is left
                    // uncommitted.
                    result = ChangeOrderData.DeleteChangeOrder(keyId, transaction);
                    if (!result)
                    {
                        return ActionFailed("No effected rows were returned from the delete action.The Viewpoint user may not have permissions to remove records from Viewpoint.", "", "Bad Request");
                    }

                    transaction.Commit();

                    Dictionary<string, List<CacheChange>> actionCacheChanges = ChangeOrderData.GetChangeOrderCacheChanges(keyId);

                    return QueuedActionHandlerOutcome.Successful(
                            data: new ActionSuccess { Success = result },
                            cacheChanges: actionCacheChanges);
                }
            }
            catch (Exception e)
            {
                // Any exception, including parse and SQL errors, becomes an UnexpectedError
                // failure; nothing is logged here.
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponse(e, ActionErrorResponseCode.UnexpectedError));
            }
        }
    }
}
