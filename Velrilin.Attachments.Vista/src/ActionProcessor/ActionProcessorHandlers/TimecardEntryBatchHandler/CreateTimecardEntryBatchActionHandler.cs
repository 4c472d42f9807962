/*
 * Creates a batch of timecard entries in one database transaction and returns a per-entry report
 * plus cache-change operations. The input JSON becomes a batch whose BatchId is stamped on each
 * entry before DatabaseMutator.Insert runs on a shared connection and transaction. Entries whose
 * insert throws a SqlException or returns no key go to an Errors array, and the rest go to Creates
 * with their new KeyID. The transaction is committed even when some entries failed. Only the
 * created entries are then re-read to build insert operations under a Code/Version/data/UrlPart
 * root key.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.TimecardEntryBatchHandler
{
    public class CreateTimecardEntryBatchActionHandler : ActionHandlerBase
    {
        /// <summary>
        /// Forwards the system config, logger and organization context to ActionHandlerBase.
        /// </summary>
        public CreateTimecardEntryBatchActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // This parse sits outside the try block, so malformed JSON propagates to the caller
            // instead of becoming a failed outcome.
            var timecardEntryBatchToCreate = JObject.Parse(actionInstance.InputJson).ToObject<CreateTimecardEntryBatch>();
            // Materialized once, so the same entry objects, later given KeyIds, are the ones
            // passed to GetCacheChanges.
            var timecardEntriesToCreate = timecardEntryBatchToCreate.TimeCardEntries.ToList();

            var createTimecardEntryBatchResponse = new JObject();
            var creates = new JArray();
            var errors = new JArray();

            try
            {
                // One connection and one transaction cover every insert, so all rows commit
                // together.
                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var timecardEntryToCreate in timecardEntriesToCreate)
                    {
                        // The entry is snapshotted before BatchId and KeyId are set on it, so
                        // TimeEntry shows the entry as received.
                        var response = new JObject
                        {
                            { "TimeEntry", JObject.FromObject(timecardEntryToCreate) }
                        };

                        try
                        {
                            timecardEntryToCreate.BatchId = timecardEntryBatchToCreate.BatchId;
                            // Serialized after BatchId is assigned, so the value dictionary passed
                            // to Insert carries the batch id.
                            var partialTimeCardObj = JObject.FromObject(timecardEntryToCreate);

                            // The return of Insert is taken as the new key; for example, a return
                            // of 1234 yields a Creates item holding TimeEntry and KeyID 1234.
                            timecardEntryToCreate.KeyId = await DatabaseMutator.Insert(timecardEntryToCreate, partialTimeCardObj.ToObject<Dictionary<string, object>>(), null, conn, trans);
                            // Both null and 0 count as no row created and route the entry to
                            // Errors with a fixed Failure message.
                            if (timecardEntryToCreate.KeyId != null && timecardEntryToCreate.KeyId != 0)
                            {
                                response.Add("KeyID", timecardEntryToCreate.KeyId);
                                creates.Add(response);
                            }
                            else
                            {
                                response.Add("Message", "Failure");
                                errors.Add(response);
                            }
                        }
                        catch (SqlException e)
                        {
                            // Only SqlException is caught per entry, so a bad row is recorded with
                            // the database message and the loop continues. Any other exception
                            // leaves the loop, skips the commit and is turned into a failed
                            // outcome by the outer catch.
                            response.Add("Message", e.Message);
                            errors.Add(response);
                            Logger.Error("Sql Exception : " + e.Message, e);
                        }
                    }
                    // Each section is added only when non-empty, so an empty batch yields an empty
                    // response object.
                    if (creates.Count > 0)
                    {
                        createTimecardEntryBatchResponse.Add("Creates", creates);
                    }
                    if (errors.Count > 0)
                    {
                        createTimecardEntryBatchResponse.Add("Errors", errors);
                    }

                    // Commit runs no matter how many entries went to Errors.
                    trans.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception : " + e.Message, e);
                // GetFailedOutcome appends the base class's ErrorText to this message.
                return GetFailedOutcome("Exception occured : " + e.Message);
            }

            // Cache changes are built after the commit and only from Creates, so failed entries
            // produce no cache operations.
            return QueuedActionHandlerOutcome.Successful(createTimecardEntryBatchResponse, GetCacheChanges(actionInstance, timecardEntriesToCreate, creates));
        }

        /// <summary>
        /// Wraps the message as errors.message in a failed outcome, suffixed with " : " and
        /// ErrorText.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string errorMessage)
        {
            return QueuedActionHandlerOutcome
                                .Failed(new
                                {
                                    errors = new
                                    {
                                        message = errorMessage + " : " + ErrorText
                                    }
                                });
        }

        /// <summary>
        /// Builds one insert operation per created entry by re-reading each row on its own
        /// connection, so the cache receives the database's copy of the row rather than the input.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, IReadOnlyCollection<TimecardEntry> timecardBatchEntries, JArray createdTimecardBatchEntries)
        {
            var operations = new JArray();
            foreach (var createdTimecardBatchEntry in createdTimecardBatchEntries)
            {
                // KeyID is read back as a long and narrowed to int only for building the SQL text;
                // the query parameter still passes the long.
                var keyId = (long)createdTimecardBatchEntry["KeyID"];
                CacheWriter.Models.PR.TimecardEntryBatch timecardBatchEntryEntity;
                using (var conn = DatabaseMutator.GetOpenConnection())
                {
                    // Single requires exactly one row for the key; any other count throws out of
                    // GetCacheChanges.
                    timecardBatchEntryEntity = conn.Query<CacheWriter.Models.PR.TimecardEntryBatch>(TimecardEntryBatchDataReader.GetSqlString(Convert.ToInt32(keyId)), new { keyId }).Single();
                }
                if (timecardBatchEntryEntity != null)
                {
                    var operation = new JObject
                    {
                        { "operation", "insert" },
                        { "data", JObject.FromObject(timecardBatchEntryEntity) }
                    };
                    operations.Add(operation);
                }
            }

            // For example, system code sys, version 2 and URL part entries give
            // sys/2/data/entries.
            var changeRootKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                { changeRootKey, operations }
            };
        }
    }
}
