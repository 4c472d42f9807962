/*
 * Cancels the batch named by Co, Mth and BatchId in a queued action's JSON input, doing all the
 * work in one transaction. HandleQueuedActionAsync loads the batch by its HQBC key and refuses it
 * if another user holds it. If the batch already counts as canceled it returns early; otherwise it
 * takes a lock through Locker when none is held. It then collects delete cache changes and, if the
 * table named by _headerTable still has rows for the batch, clears them with the configured stored
 * procedure, but only when the __clearBatch flag is true. bspHQBCExitCheck decides the final
 * result, and only a zero code with an empty message commits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class BatchCancelHandlerBase : ActionHandlerBase
    {
        /// <summary>
        /// This is the same logger given to the base class, and the two catch blocks write to it.
        /// </summary>
        public ILogger _logger;
        /// <summary>
        /// Describes each parameter passed to the clear procedure. ClearBatch enumerates it, so it
        /// needs a value whenever a clear runs, even though the constructor defaults it to null.
        /// </summary>
        public IEnumerable<Parameters> _batchClearParams { get; set; }
        /// <summary>
        /// This table is counted to decide whether the batch is empty, and its KeyIDs become the
        /// line-item delete changes.
        /// </summary>
        private readonly string _headerTable;
        private readonly string _source;
        private readonly string _batchClearProcName;
        private readonly string _cacheChangesHeader;
        private readonly string _cacheChangesLineItems;
        
        public BatchCancelHandlerBase
        (
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            string headerTable,
            string source,
            string batchClearProcName,
            string cacheChangesHeader,
            string cacheChangesLineItems,
            IEnumerable<Parameters> batchClearParams = null
        )
        : base
        (
            systemConfig: systemConfig,
            logger: logger,
            organizationContext: organizationContext
        )
        {
            _logger = logger;
            _headerTable = headerTable;
            _source = source;
            _batchClearProcName = batchClearProcName;
            _batchClearParams = batchClearParams;
            _cacheChangesHeader = cacheChangesHeader;
            _cacheChangesLineItems = cacheChangesLineItems;
        }

        /// <summary>
        /// Returns true when no row in the header table matches Co, BatchId and Mth. COUNT(*)
        /// always yields exactly one row, so FirstOrDefault simply returns that count.
        /// </summary>
        private bool IsBatchEmpty(int Co, int BatchId, string Mth, IDbTransaction transaction)
        {
            return transaction.Connection.Query<int>
            (
                sql: $"SELECT COUNT(*) FROM {_headerTable} WITH(NOLOCK) WHERE Co=@Co AND BatchId=@BatchId AND Mth=@Mth",
                param: new { Co = Co, BatchId = BatchId, Mth = Mth},
                transaction: transaction
            ).FirstOrDefault() == 0;
        }

        /// <summary>
        /// Reads the batch's Status from HQBC and compares it with 6. When no row matches,
        /// FirstOrDefault gives 0, so a missing batch reads as not canceled.
        /// </summary>
        private bool IsBatchCanceled(int Co, int BatchId, string Mth, IDbTransaction transaction)
        {
            return transaction.Connection.Query<int>
            (
                sql: "SELECT Status FROM dbo.HQBC WITH(NOLOCK) WHERE Co=@Co AND BatchId=@BatchId AND Mth=@Mth",
                param: new { Co = Co, BatchId = BatchId, Mth = Mth},
                transaction: transaction
            ).FirstOrDefault() == 6;
        }

        /// <summary>
        /// Converts the named input field to int, string or DateTime when the parameter declares
        /// one of those types. Any other type, or no type, falls back to the field's raw value.
        /// </summary>
        private object GetValueFromInput(JObject input, string name, DbType? type)
        {
            if (type != null)
            {
                switch (type)
                {
                    case DbType.Int32:
                        return input[name].Value<int>();
                    case DbType.String:
                        return input[name].Value<string>();
                    case DbType.DateTime:
                        return input[name].Value<DateTime>();
                }
            }
            
            return input[name].Value<object>();
        }

        protected virtual (int,string) ClearBatch(JObject input, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters();

            foreach (var q in _batchClearParams)
            {
                var value = q.value != null ? q.value : GetValueFromInput(input, q.name, q.dbType);
                parameters.Add($"@{q.name.ToLower()}" , value, q.dbType, q.direction, q.size);
            }

            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute(_batchClearProcName, parameters, trans, null, CommandType.StoredProcedure);

            return (rcode: parameters.Get<Int32>("@rcode"), errmsg: parameters.Get<String>("@errmsg"));
        }

        /// <summary>
        /// Looks up the HQBC KeyID for the input's Co, Mth and BatchId. When nothing matches,
        /// FirstOrDefault yields 0.
        /// </summary>
        private int GetKey(JObject input, IDbTransaction transaction)
        {
            return transaction.Connection.Query<int>(
                sql:  @"SELECT KeyID FROM dbo.HQBC WITH(NOLOCK) WHERE @Co = Co AND Mth = @Mth AND BatchId = @BatchId",
                param: new { Co= input.Value<int>("Co"), Mth = input.Value<string>("Mth"), BatchId = input.Value<int>("BatchId") },
                transaction: transaction).FirstOrDefault();
        }

        private Dictionary<string, List<CacheChange>> GetCacheChanges(Batch batch, IDbTransaction transaction, string ops)
        {
            var cacheChanges = new Dictionary<string, List<CacheChange>>();            

            if (ops == "delete")
            {
                var VPTBID = transaction.Connection.Query<long>(
                sql: $@"SELECT KeyID FROM {_headerTable} WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId",
                param: batch,
                transaction: transaction);

                var batchesCacheChangesLine = new List<CacheChange>();

                foreach (var q in VPTBID)
                {
                    batchesCacheChangesLine.Add(new CacheChange
                    {
                        Key = $"keyid/{q}",
                        Operation = ops
                    });
                }

                cacheChanges.Add(_cacheChangesLineItems, batchesCacheChangesLine);

                cacheChanges.Add(_cacheChangesHeader, new List<CacheChange>
                {
                    new CacheChange {
                                Key = $"keyid/{batch.KeyId}",
                                Operation=ops
                                }
                });
            }
            else
            {
                cacheChanges.Add(_cacheChangesHeader, new List<CacheChange>
                {
                    new CacheChange {
                                Key = $"keyid/{batch.KeyId}",
                                Operation=ops,
                                Data = JObject.FromObject(batch)
                                }
                });
            }

            return cacheChanges;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var input = JObject.Parse(actionInstance.InputJson);
                var co = input["Co"].Value<int>();
                var mth = input["Mth"].Value<DateTime>();
                var batchid = input["BatchId"].Value<int>();

                using (var conn = GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {
                    // The lock input takes Mth in the current culture's default text form, unlike
                    // the invariant "s" form passed to the status and emptiness queries below.
                    var _locker = new Locker(SystemConfig, Logger, _source, _headerTable);
                    var _lockInput = new LockInput(co, mth.ToString(), batchid);

                    // The key from GetKey is passed on as found, including 0 for an unknown batch.
                    // The user check below is skipped when the batch comes back null.
                    var batch = await BatchOperations.GetBatchInternalAsync(GetKey(input, transaction), transaction);

                    if (batch != null)
                    {
                        // A batch marked in use blocks the cancel only when the current user
                        // differs from InUseBy, so the holder itself may cancel.
                        if (batch.InUseBy != null)
                        {
                            if (batch.CurrentUser != batch.InUseBy)
                            {
                                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                                {
                                    Code = "Bad Request",
                                    Errors = new List<ActionError>
                                    {
                                        new ActionError
                                        {
                                        Text = $"Cannot cancel batch {batchid}, because it is locked to another user."
                                        }
                                    }
                                });
                            }
                        }
                    }

                    // Mth is compared as sortable invariant text, so the match does not depend on
                    // the current culture.
                    if (IsBatchCanceled(co, batchid, mth.ToString("s", CultureInfo.InvariantCulture), transaction))
                    {
                        // An already-canceled batch counts as a successful outcome with Success =
                        // false and BatchWasAlreadyCanceled = true. The cache receives an upsert
                        // of the current batch, and nothing is committed.
                        return QueuedActionHandlerOutcome.Successful(
                            new CancelBatchOutput { Success = false, BatchWasAlreadyCanceled = true },
                            GetCacheChanges(batch, transaction, "upsert"));
                    }

                    // A lock is attempted only when IsLocked reports false. A failed attempt ends
                    // the action as a Bad Request.
                    if(!await _locker.IsLocked(_lockInput, transaction))
                    {
                        var locked = await _locker.Lock(_lockInput, transaction);
                        if(!locked.Locked)
                        {
                            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                            {
                                Code = "Bad Request",
                                Errors = new List<ActionError>
                                {
                                    new ActionError
                                    {
                                    Text = $"Could not lock batch: {batchid}"
                                    }
                                }
                            });
                        }
                    } 
                    
                    // The delete changes are gathered before any clear runs, so the line-item keys
                    // still exist to be listed.
                    var cacheChanges = GetCacheChanges(batch, transaction, "delete");

                    if (!IsBatchEmpty(co, batchid, mth.ToString("s", CultureInfo.InvariantCulture), transaction))
                    {
                        // A missing __clearBatch field reads as false, which leads to the failure
                        // in the else branch.
                        if (input.Value<bool>("__clearBatch"))
                        {
                            var (clearRcode, clearErrmsg) = ClearBatch(input, conn, transaction);
                            
                            // The clear fails the action only when its message is non-empty and
                            // its code is nonzero. For example, code 1 with an empty message lets
                            // the cancel continue.
                            if (!string.IsNullOrEmpty(clearErrmsg) && clearRcode != 0)
                            {
                                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                                {
                                    Code = "Bad Request",
                                    Errors = new List<ActionError>
                                    {
                                        new ActionError
                                        {
                                        Text = $"Error on clear batch procedure for batchId: {batchid}: Return code: {clearRcode} | Message: {clearErrmsg}"
                                        }
                                    }
                                });
                            }
                        } 
                        else 
                        {
                            return QueuedActionHandlerOutcome.Failed(
                                new ActionErrorResponseV1
                                {
                                    Code = "Bad Request",
                                    Errors = new List<ActionError>
                                    {
                                        new ActionError
                                        {
                                        Text = $"Could not cancel batch {batchid}, because the batch has transactions and the flag __clearBatch is set to FALSE"
                                        }
                                    }
                                }
                            );
                        }
                        
                    }

                   // The exit check runs whether or not a clear ran. Success needs both a zero
                   // code and an empty message, a stricter rule than the one applied to the clear
                   // result above.
                   var (rcode, errmsg) = StoredProcedures.bspHQBCExitCheck(co, mth, batchid, _source, _headerTable, conn, transaction);
                   
                    if (string.IsNullOrEmpty(errmsg) && rcode == 0)
                    {   
                        // This is the only Commit. Every earlier return, including the
                        // already-canceled one, leaves the transaction uncommitted.
                        transaction.Commit();

                        return QueuedActionHandlerOutcome.Successful(new CancelBatchOutput {Success = true, BatchWasAlreadyCanceled = false}, cacheChanges);
                    }

                    return QueuedActionHandlerOutcome.Failed(
                        new ActionErrorResponseV1
                        {
                            Code = "Bad Request",
                            Errors = new List<ActionError>
                            {
                                new ActionError
                                {
                                Text = $"Error when canceling batch {batchid}: Return code: {rcode} | Message: {errmsg}"
                                }
                            }
                        }
                    );
                }
            }
            catch (LockException e)
            {
                // Lock errors are logged by message only and returned as Unexpected Error.
                _logger.Error($"Lock Error: {e.Message}");
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = $"Lock Error: {e.Message}"
                        }
                    }
                });
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = e.Message
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Describes one clear-procedure parameter. A null value means the input field of the same
        /// name is read, and dbType also chooses that conversion in GetValueFromInput. Direction
        /// and size go to Dapper unchanged.
        /// </summary>
        public class Parameters
        {
            public string name;
            public object value;
            public DbType? dbType;
            public ParameterDirection? direction;
            public int? size;
        }
    }
}
