/*
 * Base handler for a queued action that creates or reuses a batch. It parses the action's JSON and
 * requires Co and Mth. Within one transaction it runs the BeforeBatchCreate hook, builds a Batch
 * and passes it to BatchOperations.UpsertBatchAsync, then commits. It returns the success output
 * together with a cache upsert for the batch. Subclasses supply Source, TableName and the cache
 * name, and may override the hook and the two builder methods.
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
    public abstract class BatchUpsertHandlerBaseV1 : ActionHandlerBase
    {

        /// <summary>
        /// Source and TableName are passed to BatchOperations and also copied onto every Batch
        /// built from input.
        /// </summary>
        protected abstract string Source { get; }
        /// <summary>
        /// CacheChanges is used as the dictionary key naming the cache that receives the batch
        /// upsert.
        /// </summary>
        protected abstract string TableName { get; }
        protected abstract string CacheChanges { get; }

        protected virtual Task<BaseEventReturn>  BeforeBatchCreate(JObject inputJObject, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn(){Success = true});
        }

        public BatchUpsertHandlerBaseV1(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputObject = JObject.Parse(actionInstance.InputJson);

            // Only presence is checked here; a Co or Mth that cannot be converted fails later, in
            // BuildBatchModelFromInput.
            if (inputObject["Co"] is null || inputObject["Mth"] is null)
            {
                return ActionFailed(null, "To add a batch the fields company (Co) and month (Mth) are required.", "Co,Mth", "Bad Request");
            }

            using var connection = GetOpenConnection();
            using var transaction = connection.BeginTransaction();
            // before batch create    
            var beforeBatchCreate =
                await BeforeBatchCreate(inputObject, transaction);

            if (!beforeBatchCreate.Success)
            {
                return ActionFailed(transaction, beforeBatchCreate.Errors, "Unexpected Error");
            }

            // Runs in the same transaction as the hook, so both are committed together.
            var batchOperations = new BatchOperations(transaction, Source, TableName, Logger);

           
            Batch setter;
            InsertBatchResultV1 result;
            try
            {
                setter = BuildBatchModelFromInput(inputObject);
                result = await batchOperations.UpsertBatchAsync(setter);

            }
            catch (SqlException e)
            {
                // SQL errors from building or upserting the batch are reported as a bad request on
                // Mth.
                return ActionFailed(null, e.Message, "Mth", "Bad Request");
            }

            if (!result.Successful)
            {
                return ActionFailed(transaction, result.ErrorMessage, "", "Unexpected Error");
            }

          
            // Commit happens only after the hook and the upsert have both succeeded. The output
            // and cache changes are built afterwards from the committed batch.
            transaction.Commit();

            var successResult = result.ToBatchEntrySuccessOutput();

            var cacheChanges = BuildCacheChanges(result.Batch);

            return QueuedActionHandlerOutcome.Successful(successResult, cacheChanges);
        }

        protected      virtual  Batch  BuildBatchModelFromInput(JObject inputObject)
        {
            // Co and Mth are required and converted strictly. PRGroup, PREndDate, Notes and
            // __batch become null when absent. Mth is reduced to year and month through
            // BatchMonth.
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
        /// Emits a single upsert keyed by the batch KeyId, so KeyId 42 gives "keyid/42", with the
        /// whole batch serialized as its data.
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
