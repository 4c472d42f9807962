/*
 * Creates a new PR entry batch from a queued action and replies with the batch plus a cache
 * insert. The input JSON supplies company, month, PrGroup and PrEndDate. A BatchOperations
 * instance, tied to the open transaction with source PR Entry and table PRTB, performs the
 * creation. If creation fails, the handler returns before Commit, and the disposed transaction
 * drops the work. After a successful commit, GetCacheChanges reuses the same connection to fetch
 * the stored batch. GetSuccessfulOutcome and GetFailedOutcome format the replies.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Data.SqlClient;
using PriviNia.Core.SystemInterface;
using System.Threading;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Dapper;
using Velrilin.Attachments.Vista.shared;
using System.Linq;
using System.Data;
using System.Globalization;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrBatchActionHandler
{
    public class CreateBatchActionHandler : ActionHandlerBase
    {
        public CreateBatchActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Only SqlException is handled. Anything else propagates to the caller, for example a
        /// JsonReaderException from unreadable input or an exception from Single in
        /// GetCacheChanges.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (SqlConnection connection = GetOpenConnection())
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        CreateBatchRequest request = JObject.Parse(actionInstance.InputJson).ToObject<CreateBatchRequest>();

                        var batchOperations = new BatchOperations.BatchOperations(transaction, source: "PR Entry", tableName: "PRTB", Logger);
                        // The request's Mth is cast to BatchMonth, and PrGroup and PrEndDate are
                        // forwarded unchanged in the creation options.
                        InsertBatchResultV1 createdBatchResult = await batchOperations.CreateBatchAsync(request.Co, (BatchMonth)request.Mth, new CreateBatchOptions
                        {
                            PrGroup = request.PrGroup,
                            PrEndDate = request.PrEndDate,
                        });

                        if (!createdBatchResult.Successful)
                        {
                            // Returning here leaves the transaction uncommitted, so disposing it
                            // rolls back anything CreateBatchAsync wrote.
                            string message = "Error Creating Batch: " + createdBatchResult.ErrorMessage;
                            Logger.Error(message);
                            return GetFailedOutcome(message);
                        }

                        // GetCacheChanges runs after this commit on the same connection, so it
                        // reads the committed batch without the transaction object.
                        transaction.Commit();

                        return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(createdBatchResult.Batch),
                            GetCacheChanges(actionInstance, createdBatchResult.Batch, connection));
                    }
                }
            }
            catch (SqlException e)
            {
                Logger.Error("Sql Exception : " + e.Message, e);
                return GetFailedOutcome("Sql Exception occured : " + e.Message);
            }
        }

        /// <summary>
        /// The invariant culture keeps the Mth text the same regardless of the server's regional
        /// settings.
        /// </summary>
        private object GetSuccessfulOutcome(Batch batch)
        {
            return new
            {
                batch.Co,
                Mth = batch.Mth.ToString(CultureInfo.InvariantCulture),
                batch.BatchId,
                batch.Status,
                batch.Rstrict,
                batch.Adjust,
                batch.KeyId,
            };
        }

        /// <summary>
        /// Appends the base class's ErrorText after " : " to each failure message.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Message = message + " : " + ErrorText,
            });
        }

        /// <summary>
        /// Fetches the batch by KeyId with PrBatchDataReader's SQL, so the cache gets the row as
        /// stored. Single throws if no row or more than one is returned.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, Batch batch, IDbConnection connection)
        {
            Batch fetchedBatch = connection.Query<Batch>
                (PrBatchDataReader.GetSqlString(batch.KeyId), new { batch.KeyId }).Single();

            var outgoingCacheData = new[]
            {
                new
                {
                    Operation = "insert",
                    Data = fetchedBatch
                }
            };

            // For example, Code X, Version 2 and UrlPart prbatches give X/2/data/prbatches.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, JArray.FromObject(outgoingCacheData) }
            };
        }
    }
}
