/*
 * Updates a batch of existing timecard entries in one transaction and returns a per-entry report
 * along with cache upsert operations. Before any database work, every entry must carry a nonzero
 * KeyId; otherwise the whole action fails with a count of the offending entries. Each entry gets
 * the batch's BatchId and is written through UpdateTimecardEntryBatch. SqlExceptions are recorded
 * per entry in Errors, successes go to Updates, and the transaction is committed either way.
 * GetCacheChanges then builds upserts keyed keyid/{KeyID} from the input entries themselves, not
 * from a re-read of the rows.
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
    public class UpdateTimecardEntryBatchActionHandler : ActionHandlerBase
    {
        public UpdateTimecardEntryBatchActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // This parse is outside the try block, so malformed input propagates to the caller.
            var timecardEntryBatchToUpdate = JObject.Parse(actionInstance.InputJson).ToObject<UpdateTimecardEntryBatch>();
            var timecardEntiesToUpdate = timecardEntryBatchToUpdate.TimeCardEntries.ToList();

            var updateTimecardEntryBatchResponse = new JObject();
            var updates = new JArray();
            var errors = new JArray();

            try
            {
                // This check runs before a connection opens. For example, entries with KeyIds 5, 0
                // and 0 fail with "Found 2 timecard entries with invalid KeyID." and nothing is
                // written.
                if (timecardEntiesToUpdate.Any(x => x.KeyId == 0))
                {
                    throw new InvalidOperationException($"Found {timecardEntiesToUpdate.Count(x => x.KeyId == 0)} timecard entries with invalid KeyID.");
                }

                // Shared by all updates so they commit together.
                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    foreach (var timecardEntryToUpdate in timecardEntiesToUpdate)
                    {
                        var responseObject = new JObject();
                        try
                        {
                            // BatchId is copied onto the entry before serialization, so the update
                            // writes it as well.
                            timecardEntryToUpdate.BatchId = timecardEntryBatchToUpdate.BatchId;
                            await UpdateTimecardEntryBatch(timecardEntryToUpdate, conn, trans);
                            responseObject.Add("Message", "Successfully Updated");
                            responseObject.Add("KeyID", timecardEntryToUpdate.KeyId);
                            updates.Add(responseObject);
                        }
                        catch (SqlException e)
                        {
                            // Only SqlException is handled per entry: the row is reported with its
                            // KeyID and message, and the loop continues. Other exceptions reach
                            // the outer catch and skip the commit.
                            Logger.Error("Sql Exception : " + e.Message, e);

                            responseObject.Add("Message", e.Message);
                            responseObject.Add("KeyID", timecardEntryToUpdate.KeyId);
                            errors.Add(responseObject);
                        }
                    }
                    // Sections are added only when non-empty.
                    if (updates.Count > 0)
                    {
                        updateTimecardEntryBatchResponse.Add("Updates", updates);
                    }
                    if (errors.Count > 0)
                    {
                        updateTimecardEntryBatchResponse.Add("Errors", errors);
                    }

                    // Commits even if some entries landed in Errors. When a non-Sql exception
                    // skips this line, disposing the uncommitted transaction rolls it back.
                    trans.Commit();
                }

            }
            catch (Exception e)
            {
                Logger.Error("Exception : " + e.Message, e);
                return GetFailedOutcome("Exception occured : " + e.Message);
            }

            // Only Updates items feed the cache, so failed entries are left out of it.
            return QueuedActionHandlerOutcome.Successful(updateTimecardEntryBatchResponse, GetCacheChanges(actionInstance, timecardEntiesToUpdate, updates));
        }

        /// <summary>
        /// The column list is every property name of the serialized entry except KeyID, and KeyID
        /// alone is the key list. The full dictionary, KeyID included, supplies the values.
        /// </summary>
        private async Task UpdateTimecardEntryBatch(TimecardEntry timecardEntryBatchToUpdate, SqlConnection conn, SqlTransaction trans)
        {
            var timecardEntryBatchObj = JObject.FromObject(timecardEntryBatchToUpdate);
            var primaryKeys = new List<string> { "KeyID" };

            await DatabaseMutator.Update(timecardEntryBatchToUpdate,
                                          timecardEntryBatchObj.Properties().Where(p => p.Name != "KeyID")                                                                                                                                                                    .Select(p => p.Name)
                                                                                                                                                                                                  .ToList(),
                                          primaryKeys,
                                          timecardEntryBatchObj.ToObject<Dictionary<string, object>>(), null, conn, trans);

        }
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
        /// Matches each reported KeyID back to its input entry and uses that in-memory object as
        /// cache data, so the cache reflects what was sent, including the assigned BatchId.
        /// </summary>
        private static object GetCacheChanges(ActionInstance actionInstance, IReadOnlyCollection<TimecardEntry> timecardBatchEntries, JArray updatedTimecardBatchEntries)
        {
            var operations = new JArray();
            foreach (var updatedTimecardBatchEntry in updatedTimecardBatchEntries)
            {
                var keyId = (long)updatedTimecardBatchEntry["KeyID"];
                // Single throws if no input entry, or more than one, has this KeyId; for example,
                // a batch that lists KeyId 42 twice fails here.
                var timecardBatchEntry = timecardBatchEntries.Single(x => x.KeyId == keyId);
                if (timecardBatchEntry != null)
                {
                    // Each operation carries an explicit key of the form keyid/{KeyID}, such as
                    // keyid/42, which the create handler's insert operations lack.
                    var operation = new JObject
                                    {
                                        { "operation", "upsert" },
                                        { "key", string.Format("keyid/{0}", keyId) },
                                        { "data", JObject.FromObject(timecardBatchEntry) }
                                    };
                    operations.Add(operation);
                }
            }

            // Same Code/Version/data/UrlPart root key as in the create handler.
            var changeRootKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                { changeRootKey, operations }
            };
        }
    }
}
