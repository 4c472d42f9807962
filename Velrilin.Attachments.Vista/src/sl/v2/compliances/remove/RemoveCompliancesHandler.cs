/*
 * Deletes one compliance row (SLCT) identified by "__key" and reports a cache delete for its
 * KeyID. The row is found by KeyID when that value is non-zero and by the natural key otherwise.
 * Lookup and delete share one transaction, which is committed only after a row was actually
 * deleted. Any exception becomes an UnexpectedError failure.
 */
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sl.v2.compliances.Models;
using Velrilin.Attachments.Vista.sl.v2.compliances.add;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.FormToolingV2;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Core.InterfaceSystem;


namespace Velrilin.Attachments.Vista.sl.v2.compliances.remove
{
    public class RemoveCompliancesHandler : ActionHandlerBase
    {
        public RemoveCompliancesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        public override async Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var inputObject = JObject.Parse(actionInstance.InputJson);
                // A missing "__key" leaves keyToken null, and the ?. below turns that into a null
                // key and a Bad Request.
                var keyToken = inputObject["__key"];

                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    var removed = false;
                    var key = keyToken?.ToObject<ComplianceKey>();

                    if (key == null)
                        return ActionFailed("Could not parse JSON Input.", "", "Bad Request");

                    // A KeyID of 0 counts as unset. In that case the row is found by SLCo, SL,
                    // CompCode and Seq, and 0 from that lookup means not found.
                    var keyId = key.KeyID != 0 ? key.KeyID : GetKeyID(key, tran);

                    if (keyId == 0)
                        return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");

                    removed = DeleteCompliance(keyId, tran);

                    // Returning here skips the commit, so disposing the uncommitted transaction
                    // rolls the delete back.
                    if (!removed)
                        return ActionFailed("No effected rows were returned from the delete action." +
                            "The Viewpoint user may not have permissions to remove records from Viewpoint.",
                            "",
                            "Bad Request"
                        );

                    // The commit comes before the cache changes are built, so a cache delete is
                    // reported only for a committed removal.
                    tran.Commit();

                    var removeCacheChanges = GetCacheChanges(keyId);

                    return QueuedActionHandlerOutcome.Successful(
                        new pm.v2.appd_change_orders._Models.ActionSuccess { Success = removed },
                        removeCacheChanges
                    );
                }
            }
            catch (System.Exception ex)
            {
                return QueuedActionHandlerOutcome.Failed(
                    new ActionErrorResponse(ex, ActionErrorResponseCode.UnexpectedError)
                );
            }
        }

        /// <summary>
        /// Builds a single delete entry under "sl/2/data/compliances". For example, KeyID 42 gives
        /// the key "keyid/42".
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(long keyID)
        {
            return new Dictionary<string, List<CacheChange>>()
            {
                {
                    "sl/2/data/compliances", new List<CacheChange>
                    {
                        new CacheChange()
                        {
                            Key = $"keyid/{keyID}",
                            Operation = "delete"
                        },
                    }
                },
            };
        }

        /// <summary>
        /// Returns true when at least one row with this KeyID was deleted, and false when none was.
        /// </summary>
        private bool DeleteCompliance(long keyID, IDbTransaction transaction)
        {
            var deleteQuery = "DELETE FROM SLCT WHERE KeyID = @keyID";
            var deletedCount = transaction.Connection.Execute(deleteQuery, new { keyID }, transaction);
            return deletedCount > 0;
        }

        /// <summary>
        /// ExecuteScalar yields null when no row matches, and that becomes 0, the caller's
        /// not-found value.
        /// </summary>
        private long GetKeyID(ComplianceKey naturalKey, IDbTransaction transaction)
        {
            var keyId = transaction.Connection
                .ExecuteScalar<long?>(
                    "SELECT KeyID FROM SLCT with(NOLOCK) WHERE SLCo=@SLCo AND SL=@SL AND CompCode=@CompCode AND Seq=@Seq",
                    new
                    {
                        naturalKey.SLCo,
                        naturalKey.SL,
                        naturalKey.CompCode,
                        naturalKey.Seq,
                    }, transaction);

            return keyId ?? 0;
        }
    }
}
