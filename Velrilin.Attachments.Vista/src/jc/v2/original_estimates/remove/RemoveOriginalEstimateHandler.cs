/*
 * Deletes one JCCH original estimate row named by the action input's __key inside a transaction,
 * then reports a cache delete for that row. The KeyID is taken straight from the key when present;
 * otherwise it is looked up from JCCo, Job, PhaseGroup, Phase and CostType. A missing key, a
 * lookup that finds nothing or a delete that affects no row returns a failure. Any exception is
 * logged and returned as a failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.remove
{
    /// <summary>
    /// Removes one original estimate (JCCH) found by "__key": its KeyID, or JCCo, Job, PhaseGroup,
    /// Phase and CostType; the cache entry is deleted with it.
    /// </summary>
    public class RemoveOriginalEstimateHandler : ActionHandlerBase
    {
        public RemoveOriginalEstimateHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Only __key is read from the input; any other input field is ignored.
                var key = JToken.Parse(actionInstance.InputJson)["__key"];
                if (key == null)
                {
                    return ActionFailed("An original estimate to remove needs a __key.", "__key", "Bad Request");
                }

                using (SqlConnection connection = GetOpenConnection())
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // KeyID wins when both forms are given. For example, {KeyID: 42} skips the
                    // lookup, while the five key columns run the SELECT inside the transaction. A
                    // missing part binds as NULL, which equals nothing, so keyId stays null.
                    var keyId = key["KeyID"] != null
                        ? key["KeyID"].ToObject<long?>()
                        : connection.ExecuteScalar<long?>(@"SELECT KeyID FROM JCCH WHERE JCCo = @JCCo AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase AND CostType = @CostType",
                            new
                            {
                                JCCo = key["JCCo"]?.ToObject<int>(),
                                Job = key["Job"]?.ToString(),
                                PhaseGroup = key["PhaseGroup"]?.ToObject<int>(),
                                Phase = key["Phase"]?.ToString(),
                                CostType = key["CostType"]?.ToObject<int>()
                            }, transaction);

                    // The delete runs only when a KeyID was found, and zero affected rows covers a
                    // KeyID that no longer exists. Returning here disposes the transaction without
                    // a commit, so it rolls back.
                    if (!keyId.HasValue || connection.Execute("DELETE FROM JCCH WHERE KeyID = @KeyID", new { KeyID = keyId.Value }, transaction) == 0)
                    {
                        return ActionFailed("No records for provided key found in Vista DB", "__key", "Not Found");
                    }

                    // Committing before building the outcome means a cache delete is reported only
                    // for a committed removal.
                    transaction.Commit();

                    // The cache key is built from the same KeyID as the delete; for example, KeyID
                    // 42 deletes "keyid/42" from jc/2/data/original_estimates.
                    return QueuedActionHandlerOutcome.Successful(new { Success = true }, new Dictionary<string, List<CacheChange>>
                    {
                        {
                            "jc/2/data/original_estimates",
                            new List<CacheChange> { new CacheChange { Key = $"keyid/{keyId.Value}", Operation = "delete" } }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                // An exception thrown inside the using blocks disposes the uncommitted transaction
                // before reaching here, so nothing is left half deleted.
                Logger.Error(e.Message, e);
                return ActionFailed(e.Message);
            }
        }
    }
}
