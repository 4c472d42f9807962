/*
 * Base handler for a queued action that creates a batch or returns the existing open one, and
 * reports its lock state. Within one transaction it looks up an open batch for the input's Co, Mth
 * and __batch, and records whether that batch was locked. It then runs BeforeBatchCreate with the
 * found batch, upserts a Batch built from input and checks the lock again. Finally it runs
 * AfterBatchCreate and commits. The result carries both lock flags, the success output and a cache
 * upsert. Subclasses supply Source, TableName and the cache name, and may override the hooks and
 * builders.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    /// <summary>
    /// decides whether a batch should be created or returned an existing one
    /// </summary>
    public abstract class BatchUpsertHandlerBaseV2 : ActionHandlerBase
    {

        protected abstract string Source { get; }
        protected abstract string TableName { get; }
        protected abstract string CacheChanges { get; }

        /// <summary>
        /// The batch argument is the open batch found before the upsert, or null when none exists.
        /// </summary>
        protected virtual Task<BaseEventReturn>  BeforeBatchCreate(JObject inputJObject, Batch batch, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn(){Success = true});
        }

        /// <summary>
        /// Gets the batch returned by the upsert. A failure here stops the handler before commit.
        /// </summary>
        protected virtual Task<BaseEventReturn>  AfterBatchCreate(JObject inputJObject, Batch after,  IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn(){Success = true});
        }

        public BatchUpsertHandlerBaseV2(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var inputObject = JObject.Parse(actionInstance.InputJson);

                if (inputObject["Co"] is null || inputObject["Mth"] is null)
                {
                    return ActionFailed(null, "To add a batch the fields company (Co) and month (Mth) are required.", "Co,Mth", "Bad Request");
                }

                using var connection = GetOpenConnection();
                using var transaction = connection.BeginTransaction();

                // Stays false when no open batch was found, so a batch created by this call is
                // reported as not initially locked.
                var initiallyLocked =false;
                var locker =    new Locker(SystemConfig, Logger, Source, TableName);
                BatchOperations batchOperations = new BatchOperations(transaction, Source, TableName, Logger);
                // Uses the raw Mth and __batch strings from the input, not the parsed Batch model,
                // to find a matching open batch.
                var existingBatch =
                
                batchOperations.GetOpenBatch(inputObject.Value<int>("Co"),
                    inputObject.Value<string>("Mth"), 
                    inputObject.Value<string>("__batch"),
                    Source,
                    TableName);

                // if the batch exists and is locked, return a message that the batch is being used
                // we are going to get the isLocked from the database within the transaction to make
                // sure what we believe is true. Not sure about the consequence if the batch is 
                // locked after we receive the request 
                if (existingBatch != null)
                {
                    // The lock is read inside the transaction, and Mth is passed in the sortable
                    // "s" format.
                    initiallyLocked = await locker.IsLocked(new LockInput(existingBatch.Co, existingBatch.Mth.ToString("s"), existingBatch.BatchId),
                        transaction);
                }
                else
                {
                    // it could also be that the batch was locked by another app, hence these vb/sql apps needs to returns locks
                    initiallyLocked =  false;
                }
                
                // before batch create    
                var beforeBatchCreate =
                    await BeforeBatchCreate(inputObject, existingBatch, transaction);

                // A failing BeforeBatchCreate ends the action before any upsert is attempted.
                if (!beforeBatchCreate.Success)
                {
                    return ActionFailed(transaction, beforeBatchCreate.Errors, "Unexpected Error");
                }

                // here we try to create the batch returning an existing one if it
                // exists on vista

                Batch batch;

                batch = BuildBatchModelFromInput(inputObject);
                
                
                // Wraps the V1-style upsert result so the lock flags can be attached to it.
                var  result = new InsertBatchResultV2(await batchOperations.UpsertBatchAsync(batch));

                if (!result.Successful)
                {
                    return ActionFailed(transaction, result.ErrorMessage, "", "Unexpected Error");
                }

                // Checks the lock again on the batch actually returned, which may differ from the
                // one found earlier.
                result.LockedAfter = await
                    locker.IsLocked(new LockInput(result.Batch.Co, result.Batch.Mth.ToString("s"), result.Batch.BatchId), transaction);

                result.InitiallyLocked = initiallyLocked;

                // Built before AfterBatchCreate runs, so changes the hook makes to the batch
                // object are not in the cache data.
                var cacheChanges = BuildCacheChanges(result.Batch);

                // after batch create
                var afterBatchCreate =
                    await AfterBatchCreate(inputObject, result.Batch, transaction);

                if (!afterBatchCreate.Success)
                {
                    return ActionFailed(transaction, afterBatchCreate.Errors, "Unexpected Error");
                }

                // Commit happens only after both hooks and the upsert have succeeded.
                transaction.Commit();

                var backBatch = result.ToBatchEntrySuccessOutput();

                return QueuedActionHandlerOutcome.Successful(backBatch, cacheChanges);

            }
            catch (SqlException e)
            {
                return ActionFailed(null, e.Message, "Mth", "Bad Request");
            }
            catch (Exception e)
            {
                // Any other exception becomes an unexpected-error outcome carrying its message and
                // stack trace.
                return ActionFailed(e.Message, e.StackTrace, "Unexpected Error");
            }


        }

        /// <summary>
        /// Same mapping as in V1: Co and Mth are required, and the other fields are null when
        /// absent.
        /// </summary>
        protected      virtual  Batch  BuildBatchModelFromInput(JObject inputObject)
        {
            return      new Batch()
            {
                Co = inputObject["Co"].ToObject<int>(),
                Mth = new BatchMonth(inputObject["Mth"].ToObject<DateTime>()),
                PrGroup = inputObject["PRGroup"]?.ToObject<int?>(),
                PrEndDate = inputObject["PREndDate"]?.ToObject<DateTime?>(),
                Notes = inputObject["Notes"]?.ToObject<string>(),
                Source = Source,
                TableName = TableName,
                VelrilinBatchId = inputObject["__batch"]?.ToString()
            };
        }

        /// <summary>
        /// Emits a single upsert keyed by "keyid/" plus the batch KeyId.
        /// </summary>
        protected virtual Dictionary<string, List<CacheChange>> BuildCacheChanges(Batch batch)
        {
            return new Dictionary<string, List<CacheChange>>
            {
                {
                    CacheChanges,
                    new List<CacheChange>
                    {
                        new CacheChange()
                        {
                            Data = JObject.FromObject(batch),
                            Key = $"keyid/{batch.KeyId}",
                            Operation = "upsert"
                        }
                    }
                }
            };
        }
    }
}
