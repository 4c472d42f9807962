/*
 * Creates a new PO entry batch from a queued action and returns the batch along with a cache
 * insert entry. HandleQueuedActionAsync reads the company, month, PrGroup and PrEndDate from the
 * input JSON. A BatchOperations instance, bound to the open transaction with source PO Entry and
 * table POHB, then creates the batch. If creation fails, the handler returns before Commit, so
 * disposing the transaction discards the work. On success the transaction is committed, and
 * GetCacheChanges reuses the same connection to re-read the batch. GetSuccessfulOutcome and
 * GetFailedOutcome shape the two kinds of reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Threading;
using System.Data;
using PriviNia.Core.Extensions;
using Velrilin.Attachments.Vista.shared;
using System.Globalization;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchActionHandler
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
        /// Only SqlException is caught here. Other exceptions propagate to the caller, such as a
        /// JsonReaderException from bad input JSON or an error from Single in GetCacheChanges.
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

                        var batchOperations = new BatchOperations.BatchOperations(transaction, source: "PO Entry", tableName: "POHB", Logger);
                        // Mth from the request is cast to BatchMonth, and PrGroup and PrEndDate
                        // pass through unchanged as creation options.
                        InsertBatchResultV1 createdBatchResult = await batchOperations.CreateBatchAsync(request.Co, (BatchMonth)request.Mth, new CreateBatchOptions
                        {
                            PrGroup = request.PrGroup,
                            PrEndDate = request.PrEndDate,
                        });

                        if (!createdBatchResult.Successful)
                        {
                            // Returning here skips Commit, so the using block disposes the
                            // transaction and nothing from CreateBatchAsync is kept.
                            string message = "Error Creating Batch: " + createdBatchResult.ErrorMessage;
                            Logger.Error(message);
                            return GetFailedOutcome(message);
                        }

                        // The cache read below runs on this connection after the commit, so it
                        // sees the committed batch without being given the transaction.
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
        /// Mth is formatted with the invariant culture, so the reply text does not change with the
        /// server's regional settings.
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
                batch.KeyId
            };
        }

        /// <summary>
        /// Every failure message gets the base class's ErrorText appended after " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Message = message + " : " + ErrorText,
            });
        }

        /// <summary>
        /// Re-reads the batch by KeyId with PoBatchDataReader's SQL, so the cache gets the row as
        /// stored rather than the object returned by CreateBatchAsync. Single throws when zero or
        /// several rows match.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, Batch batch, IDbConnection connection)
        {
            Batch fetchedBatch = connection.Query<Batch>
                (PoBatchDataReader.GetSqlString(batch.KeyId), new { batch.KeyId }).Single();

            var outgoingCacheData = new[]
            {
                new
                {
                    Operation = "insert",
                    Data = fetchedBatch
                }
            };

            // For example, Code X, Version 2 and UrlPart pobatches give X/2/data/pobatches.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, JArray.FromObject(outgoingCacheData) }
            };
        }
    }
}
