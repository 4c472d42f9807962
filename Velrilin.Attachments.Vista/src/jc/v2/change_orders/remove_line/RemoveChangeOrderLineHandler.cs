/*
 * Deletes a change order line from JCOI together with its JCOD phase details in one transaction.
 * The line is resolved from the input's __key, either by KeyID or by company, job, ACO and ACO
 * item. A line that can't be found maps to a Not Found failure. A successful delete returns a
 * cache change that deletes the line's keyid entry from the change order data.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.remove_line
{
   
    public class RemoveChangeOrderLineHandler : ChangeOrderActionHandlerBase
    {
        public RemoveChangeOrderLineHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// The asynchronous entry point wraps the synchronous handler in a completed task.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        /// <summary>
        /// The KeyID is resolved first, then the phase details are deleted, then the line. The
        /// transaction commits only when the line delete removed at least one row.
        /// </summary>
        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Parsing happens inside the try block, so malformed JSON lands in the general
                // catch.
                var entryObject = JObject.Parse(actionInstance.InputJson);

                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {

                    // This throws InvalidOperationException when no KeyID can be found, and that
                    // becomes the Not Found outcome below.
                    var changeOrderLineKeyId = RetrieveKeyId(entryObject, tran);

                    // Phase details go first so no JCOD rows are left under a deleted line; a key
                    // with a KeyID finds them through that JCOI line.
                    RemovePhaseDetail(GetChangeOrderLineKey(entryObject), tran);
                    var removeResult = Remove(changeOrderLineKeyId, tran);

                    // False means the DELETE matched no JCOI row. This can happen when a
                    // caller-supplied KeyID does not exist.
                    if (!removeResult)
                    {
                        return ActionFailed(tran, "No records for provided key found in Vista DB", "", "Not Found");
                    }

                    // The cache key is built from the resolved KeyID; for example, KeyID 42 gives
                    // "keyid/42".
                    var cacheChanges = new Dictionary<string, List<Velrilin.Attachments.Vista.ActionProcessor.CacheChange>>
                        {
                            {
                                "jc/2/data/change_orders",
                                new List<Velrilin.Attachments.Vista.ActionProcessor.CacheChange>
                                {
                                    new Velrilin.Attachments.Vista.ActionProcessor.CacheChange
                                    {
                                        Key = $"keyid/{changeOrderLineKeyId}",
                                        Operation = "delete"
                                    }
                                }
                            }
                        };
                    tran.Commit();

                    return QueuedActionHandlerOutcome.Successful(new { success = true }, cacheChanges);
                }
            }
            catch (InvalidOperationException ex)
            {
                // This also catches the InvalidOperationException that Dapper's
                // QuerySingleOrDefault throws when more than one JCOI row matches the natural key,
                // so that case reports Not Found too.
                Logger.Warn(ex.Message, ex);
                return ActionFailed("No records for provided key found in Vista DB", errorCode: "Not Found");

            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message, ex);
                // Other failures are logged, and their message and stack trace are returned in the
                // failed outcome.
                return ActionFailed(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the JCOI line by KeyID and reports whether any row was removed.
        /// </summary>
        private static bool Remove(long keyId, IDbTransaction transaction)
        {
            var rowsDeleted = transaction.Connection.Execute(RemoveSql, new { KeyID = keyId }, transaction);
            return rowsDeleted > 0;
        }

        private static string RemoveSql => @"DELETE FROM JCOI WHERE KeyID = @KeyID";

        /// <summary>
        /// Returns 0 for a null key; a nonzero KeyID deletes the phase details of that JCOI line
        /// and is returned unchanged; otherwise it deletes by natural key.
        /// </summary>
        private static long RemovePhaseDetail(ChangeOrderLineKey changeOrderKey, IDbTransaction transaction)
        {
            
            if (changeOrderKey == null)
            {
                return 0;
            }

            if (changeOrderKey.KeyID != 0)
            {
                // Dapper binds @KeyID from the key object's KeyID property. The join deletes every
                // JCOD row sharing the line's JCCo, Job, ACO and ACOItem.
                transaction.Connection.Execute(@"DELETE d FROM [JCOD] d JOIN [JCOI] i ON d.JCCo = i.JCCo AND d.Job = i.Job AND d.ACO = i.ACO AND d.ACOItem = i.ACOItem WHERE i.KeyID = @KeyID", changeOrderKey, transaction);
                return changeOrderKey.KeyID;
            }

            // LTRIM on both sides ignores leading spaces only, so a stored " 1001" matches an
            // input of "1001", while trailing spaces still count.
            var deleteSql = @"DELETE FROM [JCOD] WHERE JCCo = @JCCo AND LTRIM(Job)= LTRIM(@Job) AND LTRIM(ACO) = LTRIM(@ACO) AND LTRIM(ACOItem) = LTRIM(@ACOItem) ";

            return transaction.Connection.ExecuteScalar<long>(deleteSql, changeOrderKey, transaction);
        }

        /// <summary>
        /// A zero result covers both a null key and no matching JCOI row, and both become an
        /// InvalidOperationException.
        /// </summary>
        private long RetrieveKeyId(JObject entryObject, IDbTransaction transaction)
        {
            var changeOrderLineKeyId = GetChangeOrdersLineKeyId(GetChangeOrderLineKey(entryObject), transaction);

            if (changeOrderLineKeyId == 0)
            {
                throw new InvalidOperationException();
            }

            return changeOrderLineKeyId;
        }

        private static ChangeOrderLineKey GetChangeOrderLineKey(JObject entryObject)
        {
            return entryObject.SelectToken("__key").ToObject<ChangeOrderLineKey>();
        }


        /// <summary>
        /// A nonzero KeyID is returned as is, without checking the database. Only the natural key
        /// path queries JCOI.
        /// </summary>
        private long GetChangeOrdersLineKeyId(ChangeOrderLineKey changeOrderKey, IDbTransaction transaction)
        {
            if (changeOrderKey == null)
            {
                return 0;
            }

            if (changeOrderKey.KeyID != 0)
            {
                return changeOrderKey.KeyID;
            }

            var sql = @"SELECT KeyID FROM [JCOI] NOLOCK WHERE JCCo = @JCCo AND LTRIM(Job)= LTRIM(@Job) AND LTRIM(ACO) = LTRIM(@ACO) AND LTRIM(ACOItem) = LTRIM(@ACOItem) ";

            // This returns 0 when no row matches. More than one matching row throws
            // InvalidOperationException.
            return transaction.Connection.QuerySingleOrDefault<long>(sql, changeOrderKey, transaction);
        }
    }
}
