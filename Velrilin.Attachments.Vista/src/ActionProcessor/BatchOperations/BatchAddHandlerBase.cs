/*
 * Creates a batch from a queued action's JSON input and returns it to the caller with a cache
 * change. HandleQueuedActionAsync requires Co and Mth and also reads PRGroup, PREndDate and Notes
 * when present. It opens a connection, runs the BeforeBatchCreate hook, and then works inside one
 * transaction: it creates the batch through BatchOperations, writes any Notes into HQBC and reads
 * the row back, and runs AfterBatchCreate before committing. Subclasses supply the source, table
 * name and cache path through the constructor, and may override the two hooks and GetCacheChanges.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    /// <summary>
    /// Derived handlers fix the batch source, table and cache path, while this base class holds the
    /// whole create flow.
    /// </summary>
    public abstract class BatchAddHandlerBase : ActionHandlerBase
    {
        /// <summary>
        /// The source and table name are passed unchanged to the BatchOperations built for each
        /// action.
        /// </summary>
        public string _Source { get; set;}        
        protected string _TableName { get; set; }        

        /// <summary>
        /// This is the key under which GetCacheChanges files the insert change for the new batch.
        /// </summary>
        protected string _CacheChangesPath { get; set; }

        /// <summary>
        /// The hook runs on the open connection before any transaction exists. Returning Success =
        /// false stops the action with the hook's Errors. The default always succeeds.
        /// </summary>
        protected virtual Task<BaseEventReturn> BeforeBatchCreate(JObject inputJObject, IDbConnection conn)
        {
            return Task.FromResult(new BaseEventReturn { Success = true });    
        }

        /// <summary>
        /// The hook runs inside the transaction after the batch and its notes are written, and
        /// before Commit. A failure here returns before Commit is reached.
        /// </summary>
        protected virtual Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, Batch batch, IDbTransaction transaction)
        {
            return Task.FromResult(new BaseEventReturn { Success = true });
        }


        protected BatchAddHandlerBase
        (
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext,
            string source,
            string tableName,
            string cacheChangesPath
        )
        : base
        (
            systemConfig,
            logger,
            organizationContext
        )
        {
            _Source = source;
            _TableName = tableName;
            _CacheChangesPath = cacheChangesPath;
        }

        //Start Handle Queued Action
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync
        (
            Velrilin.Core.InterfaceSystem.ActionInstance actionInstance,
            System.Threading.CancellationToken cancellationToken
        )
        {
            try
            {
                InsertBatchResultV1 insertBatch = null;
                Batch batch = null;

                var inputObject = JObject.Parse(actionInstance.InputJson);

                // Only the presence of Co and Mth is checked here. A value that cannot convert to
                // int or DateTime throws below and ends in UnexpectedFailureOutcome.
                if (inputObject["Co"] == null || inputObject["Mth"] == null)
                {
                    return ActionFailed(null, "To add a batch the fields company (Co) and month (Mth) are required.", "Co,Mth", "Bad Request");
                }

                int co = inputObject["Co"].ToObject<int>();
                var mth = new BatchMonth(inputObject["Mth"].ToObject<DateTime>());
                // Absent optional fields stay null, because the ?. operator skips ToObject when
                // the field is missing.
                int? prvGroup = inputObject["PRGroup"]?.ToObject<int?>();
                DateTime? prEndDate = inputObject["PREndDate"]?.ToObject<DateTime?>();
                string notes = inputObject["Notes"]?.ToObject<string>();

                using (var conn = GetOpenConnection())
                {

                    var response = await BeforeBatchCreate(inputObject, conn);

                    if (!response.Success)
                    {
                        return ActionFailed(response.Errors, "Unexpected Error");
                    }


                    // Creation, the notes update, the re-read and AfterBatchCreate all share this
                    // transaction, so the single Commit at the end covers them together.
                    using (var transaction = conn.BeginTransaction())
                    {
                         var batchOperations = new BatchOperations
                            (
                                transaction: transaction,
                                source: _Source,
                                tableName: _TableName,
                                logger: Logger
                            );

                        try
                        {
                            // The options carry only the PRGroup and PREndDate values. Notes are
                            // applied separately below.
                            insertBatch = await batchOperations.CreateBatchAsync(co, mth, new CreateBatchOptions()
                            {
                                PrGroup = prvGroup,
                                PrEndDate = prEndDate
                            });
                        }
                        catch (Exception errorInsert)
                        {
                             // An exception from creation is reported as a Bad Request on Mth with
                             // the exception's message, instead of reaching the outer catch.
                             return ActionFailed(null, errorInsert.Message, "Mth", "Bad Request");
                        }

                        // A creation that fails without throwing is reported with the result's
                        // ErrorMessage.
                        if (!insertBatch.Successful)
                        {
                            return ActionFailed(transaction, insertBatch.ErrorMessage, "", "Unexpected Error");
                        }

                        batch = insertBatch.Batch;

                        // Whitespace-only notes are skipped. When notes are written, the row is
                        // read again so that the batch given to AfterBatchCreate and to the cache
                        // change includes them. Otherwise the batch returned by creation is used.
                        if (!string.IsNullOrWhiteSpace(notes))
                        {
                            await conn.ExecuteAsync(
                                sql: "UPDATE HQBC SET Notes = @Notes WHERE KeyID = @KeyId",
                                param: new { Notes = notes, KeyId = insertBatch.Batch.KeyId },
                                transaction: transaction);

                            batch = await conn.QuerySingleAsync<Batch>(
                                sql: "SELECT * FROM HQBC  WHERE KeyID = @KeyId",
                                param: new { KeyId = insertBatch.Batch.KeyId },
                                transaction: transaction);
                        }

                        response = await AfterBatchCreate(inputObject, batch, transaction);

                        if (!response.Success)
                        {
                            return ActionFailed(transaction, response.Errors, "Unexpected Error");
                        }

                        transaction.Commit();
                    }

                    // The output is built from the creation result, while the cache change below
                    // uses the possibly re-read batch.
                    var successOutput = insertBatch.ToBatchEntrySuccessOutput();

                    var cacheChanges = GetCacheChanges(batch);

                    return QueuedActionHandlerOutcome.Successful(successOutput, cacheChanges);
                }
            }
            catch (Exception exception)
            {
                return UnexpectedFailureOutcome(exception);
            }
        }
        //End Handle Queued Action

        /// <summary>
        /// An error nothing above expected: logged, and the action fails with its message.
        /// </summary>
        private QueuedActionHandlerOutcome UnexpectedFailureOutcome(Exception exception)
        {
            Logger.Error(exception.Message, exception);
            return ActionFailed(exception.Message);
        }

        /// <summary>
        /// Returns one entry keyed by _CacheChangesPath that holds a single insert of the whole
        /// batch as JSON. The change key takes the form keyid/{KeyId}, so KeyId 42 gives keyid/42.
        /// </summary>
        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(Batch batch)
        {            
            return new Dictionary<string, List<CacheChange>>
                {
                    { _CacheChangesPath, new List<CacheChange>
                        { new CacheChange {
                                Data = JObject.FromObject(batch),
                                Key = $"keyid/{batch.KeyId}",
                                Operation="insert"
                                }
                        }
                    }
                };
        }
    }
}
