/*
 * Applies partial updates to several bJCCH original estimate rows belonging to one company and
 * job. The job code is formatted and checked against bJCJM before any item is touched. Each item
 * then gets its own transaction, and its UPDATE sets only the fields present in the request and
 * re-reads the row. Each item's success or failure is collected, so one bad item does not stop the
 * others. The overall message reports whether all, some or none of the items succeeded. The
 * re-read records are returned as cache "update" changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using Optional;
using Optional.Unsafe;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.Json;
using Newtonsoft.Json.Serialization;
using Option = Optional.Option;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateActionHandler : ActionHandlerBase {
        /// <summary>
        /// The Option converter and contract resolver let the Option-typed item fields be read.
        /// GetCommandDefinitionForUpdate relies on their HasValue to choose which columns to set.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        public UpdateManyOriginalEstimateActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig,
            ILogger logger, IOrganizationContext organizationContext
        ) : base(systemConfig, logger, organizationContext) {
            _jsonSerializerSettings = new JsonSerializerSettings {
                Converters = {new OptionJsonConverter()},
                ContractResolver = OptionalContractResolver.Instance
            };
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken
        ) {
            // Collects only the records that were actually updated and re-read. GetCacheChanges
            // turns them into cache changes.
            List<Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate> cacheChanges =
                new List<Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>();
            try {
                // deserialize input json into original estimate update request
                var originalEstimateToCreate =
                    JsonConvert.DeserializeObject<UpdateManyOriginalEstimateRequest>(
                        actionInstance.InputJson, _jsonSerializerSettings);
                var results = new List<UpdateManyOriginalEstimateResponseItem>();

                // The connection is opened only when it is closed, because CreateConnection's
                // state is not assumed.
                using (IDbConnection conn = DatabaseMutator.CreateConnection()) {
                    // if connection is closed, open it
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }

                    // The formatted job code is used for the existence check, every item update
                    // and the response.
                    string jobCode = DatabaseMutator.JobFormatter.GetFormattedValue(originalEstimateToCreate.Job);
                    int jcco = originalEstimateToCreate.JCCo;
                    var jobCount = await conn.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM bJCJM WHERE JCCo = @jcco AND Job = @jobCode", new {jcco, jobCode});
                    // A job that is not in bJCJM fails the whole request before any estimate is
                    // processed.
                    if (jobCount <= 0) {
                    var failedOutcome = new UpdateManyOriginalEstimateResponse {
                       JCCo = jcco,
                       Job = jobCode,
                       Message = Messages.JobDoesNotExist
                    };
                    return QueuedActionHandlerOutcome.Failed(failedOutcome);
                }

                // If Estimates is null, foreach throws a NullReferenceException, which the outer
                // catch reports as a critical error.
                foreach (UpdateManyOriginalEstimateRequestItem estimate in originalEstimateToCreate.Estimates) {
                    // Starts as the raw phase so that a result can still name the phase when the
                    // formatter itself throws.
                    string formattedPhaseCode = estimate.Phase;
                    try {
                        formattedPhaseCode = DatabaseMutator.PhaseFormatter.GetFormattedValue(estimate.Phase);
                        // A transaction per item means each item commits or is discarded on its
                        // own. AttemptToUpdateEstimate commits only when a matching row was
                        // re-read.
                        using (IDbTransaction trans = conn.BeginTransaction()) {
                            var updateAttemptResult =
                                AttemptToUpdateEstimate(jobCode, formattedPhaseCode, estimate,
                                    originalEstimateToCreate, trans, cancellationToken);
                            var response = updateAttemptResult.Item1;
                            var cacheChange = updateAttemptResult.Item2;

                            // add response to results list
                            results.Add(response);

                            // update cache if a change was made processing
                            if (cacheChange != null) {
                                cacheChanges.Add(cacheChange);
                            }
                        }
                    } catch (Exception ex) {
                        // Covers non-SQL errors such as formatting or multiple matching rows. The
                        // item is marked failed and the loop goes on to the next one.
                        var message = Messages.ErrorOccurredWhenUpdatingOriginalEstimate;
                        Logger.Error(message, ex);
                        results.Add(new UpdateManyOriginalEstimateResponseItem(formattedPhaseCode, estimate.CostType,
                            message, false));
                    }
                }

                // With three results of which two succeeded, neither All check passes and this
                // "some" message stays. Because All is true on an empty sequence, an empty
                // Estimates array gets the "all successful" message.
                string responseMessage = Messages.RequestSuccessfulButOnlySomeOriginalEstimatesUpdatedSuccessfully;
                if (results.All(r => r.Successful)) {
                    responseMessage = Messages.RequestSuccessfulAndAllOriginalEstimatesUpdatedSuccessfully;
                } else if (results.All(r => !r.Successful)) {
                    responseMessage = Messages.RequestSuccessfulButNoOriginalEstimatesUpdated;
                }

                // The request succeeds even when no item was updated. Per-item outcomes are
                // carried in Results.
                var successfulOutcome = new UpdateManyOriginalEstimateResponse {
                    JCCo = jcco,
                    Job = jobCode,
                    Results = results,
                    Message = responseMessage
                };
                // The collected cacheChanges are passed on as the outcome's cache changes.
                return QueuedActionHandlerOutcome.Successful(successfulOutcome, GetCacheChanges(actionInstance, cacheChanges));
        }
            } catch (Exception ex) {
                // Reached for deserialization, connection or job-lookup errors and for a null
                // Estimates. The response then carries only the message.
                var message = Messages.CriticalErrorEncountered;
                Logger.Error(message, ex);
                var failureOutcome = new UpdateManyOriginalEstimateResponse{Message = message};
                return QueuedActionHandlerOutcome.Failed(failureOutcome);
            }
        }
        
        private Option<CommandDefinition> GetCommandDefinitionForUpdate(
            UpdateManyOriginalEstimateRequestItem item, int jobCompany, string formattedJobCode,
            string formattedPhaseCode, IDbTransaction transaction, CancellationToken cancellationToken) {
            var p = new DynamicParameters();
            var propertiesToSet = new List<string>();

            if (item.Active.HasValue) {
                propertiesToSet.Add("ActiveYN = @Active");
                // The bool is stored as the "Y" or "N" flag.
                p.Add("@Active", (item.Active.ValueOrFailure()) ? "Y" : "N");
            }

            if (item.Notes.HasValue) {
                propertiesToSet.Add("Notes = @Notes");
                p.Add("@Notes", item.Notes.ValueOrFailure());
            }
            
            if (item.OrigCost.HasValue) {
                propertiesToSet.Add("OrigCost = @OrigCost");
                p.Add("@OrigCost", item.OrigCost.ValueOrFailure());
            }
            
            if (item.OrigHours.HasValue) {
                propertiesToSet.Add("OrigHours = @OrigHours");
                p.Add("@OrigHours", item.OrigHours.ValueOrFailure());
            }
            
            if (item.OrigUnits.HasValue) {
                propertiesToSet.Add("OrigUnits = @OrigUnits");
                p.Add("@OrigUnits", item.OrigUnits.ValueOrFailure());
            }
            
            if (item.Um.HasValue) {
                propertiesToSet.Add("UM = @Um");
                p.Add("@Um", item.Um.ValueOrFailure());
            }

            // Checked before the key parameters are added, so only updatable fields are counted.
            if (!p.ParameterNames.Any()) {
                return Option.None<CommandDefinition>();
            }

            // PhaseGroup is looked up from HQCO for the company and added to both filters. The
            // SELECT aliases columns to the OriginalEstimate properties and trims Phase. It
            // returns the row only if one matches all five keys.
            string sql = $@"
DECLARE @PhaseGroup int = (SELECT PhaseGroup FROM HQCO WHERE HQCo = @JCCo);

UPDATE bJCCH SET
{string.Join($"{Environment.NewLine},", propertiesToSet)}
WHERE JCCo = @JCCo AND Job = @Job AND Phase = @Phase AND CostType = @CostType AND PhaseGroup = @PhaseGroup;

SELECT JCCo JcCo,
Job Job,
PhaseGroup PhaseGroup,
RTRIM(Phase) Phase,
CostType CostType,
UM Um,
BillFlag BillFlag,
ItemUnitFlag ItemUnitFlag,
PhaseUnitFlag PhaseUnitFlag,
BuyOutYN BuyOutYn,
LastProjDate LastProjDate,
Plugged Plugged,
ActiveYN ActiveYn,
OrigHours OrigHours,
OrigUnits OrigUnits,
OrigCost OrigCost,
ProjNotes ProjNotes,
SourceStatus SourceStatus,
InterfaceDate InterfaceDate,
Notes Notes,
UniqueAttchID UniqueAttchId,
KeyID KeyId 
FROM bJCCH WHERE JCCo = @JCCo AND Job = @Job AND Phase = @Phase AND CostType = @CostType AND PhaseGroup = @PhaseGroup;";

            p.Add("@JCCo", jobCompany);
            p.Add("@Job", formattedJobCode);
            p.Add("@Phase", formattedPhaseCode);
            p.Add("@CostType", item.CostType);

            // Buffered, and bound to the item's transaction and the caller's cancellation token.
            return new CommandDefinition(sql, p, transaction, flags: CommandFlags.Buffered,
                cancellationToken: cancellationToken).Some();
        }
        /// <summary>
        /// Returns the per-item response paired with the re-read record, or with null when nothing
        /// was updated.
        /// </summary>
        private Tuple<UpdateManyOriginalEstimateResponseItem, Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate> AttemptToUpdateEstimate(
           string formattedJobCode, 
           string formattedPhaseCode,
           UpdateManyOriginalEstimateRequestItem estimate, 
           UpdateManyOriginalEstimateRequest originalEstimateToUpdate,
           IDbTransaction trans, 
           CancellationToken cancellationToken
           ) {
           var estimateCostType = estimate.CostType;
           try
           {
               var originalEstimateDefinitionOption = GetCommandDefinitionForUpdate(estimate, originalEstimateToUpdate.JCCo,
                    formattedJobCode, formattedPhaseCode, trans, cancellationToken);

                if (originalEstimateDefinitionOption.HasValue)
                {
                   // Reads the row from the batch's trailing SELECT. More than one matching row
                   // makes QuerySingleOrDefault throw, which is not a SqlException, so the
                   // caller's catch handles it.
                   var updatedOriginalEstimate = trans.Connection.QuerySingleOrDefault<Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>(originalEstimateDefinitionOption.ValueOrFailure());
                   if(updatedOriginalEstimate != null){
                       // Commits only when the row was found. In every other path the caller
                       // disposes the transaction without committing.
                       trans.Commit();
                       return new Tuple<UpdateManyOriginalEstimateResponseItem, Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>(
                         new UpdateManyOriginalEstimateResponseItem(
                           formattedPhaseCode, 
                           estimateCostType,
                           Messages.OriginalEstimateWasUpdatedSuccessfully, 
                           true
                           ),
                         updatedOriginalEstimate
                         );
                   }
                   // The UPDATE matched no row, so the SELECT returned nothing.
                   return new Tuple<UpdateManyOriginalEstimateResponseItem, Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>(
                     new UpdateManyOriginalEstimateResponseItem(
                       formattedPhaseCode, 
                       estimateCostType,
                       Messages.MatchingOriginalEstimateWasNotFound, 
                       false
                   ),
                     null
                 );

                }

                // Every Option field was empty, so no SQL was run.
                return  new Tuple<UpdateManyOriginalEstimateResponseItem, Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>(
                    new UpdateManyOriginalEstimateResponseItem(
                       formattedPhaseCode, 
                       estimateCostType, 
                       Messages.NoFieldsProvidedToUpdateOriginalEstimate, 
                       false
                    ),
                    null
                );

            } catch (SqlException e) {
                // SQL errors become a failed item carrying the server message. Other exceptions
                // propagate to the loop's catch.
                return new Tuple<UpdateManyOriginalEstimateResponseItem, Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate>(
                   new UpdateManyOriginalEstimateResponseItem(
                        formattedPhaseCode, 
                        estimate.CostType,
                        string.Format(Messages.UpdateDidNotSucceedWithError, e.Message),
                        false
                        ), 
                       null
                   );
            }
        }

        /// <summary>
        /// Returns null when nothing was updated. Otherwise it returns one fixed cache key,
        /// "Viewpoint/jc/1/originalestimates", mapped to an "update" entry for each re-read record.
        /// Unlike the remove handler's key, this one is not taken from the action instance.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, List<Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate> originalEstimates) {
            // if no original estimates updated, return null
            if (!originalEstimates.Any()) {
                return null;
            }

            var ocmAdditionChange = originalEstimates.Select(s => new {updateType = "update", record = s});
            var dataObjectCacheKeyValues = new Dictionary<string, object> {
                {
                    $"{"Viewpoint/jc"}/{"1"}/{"originalestimates"}",
                    ocmAdditionChange
                }
            };

            return dataObjectCacheKeyValues;
        }
    }
}
