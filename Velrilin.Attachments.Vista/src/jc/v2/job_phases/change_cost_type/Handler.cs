/*
 * Updates one cost type under a job phase and returns the key of its parent phase. Inside a single
 * transaction the cost type row is looked up from "__key", either by KeyID or by its five natural
 * key fields, and a missing row fails as "Not Found". The cost type form is loaded for that row,
 * filled from the top-level input and then "__custom_fields", checked against the row as it was
 * read before the change, and saved. After a successful save the parent phase row is read on the
 * same transaction, the transaction is committed, and that phase key drives the returned cache
 * changes. Every path is synchronous and wraps its outcome in Task.FromResult.
 */
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Dapper;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using Velrilin.Attachments.Vista.jc.v2.job_phases._Models;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.change_cost_type {

    public class Handler : JobPhaseActionHandlerBase {

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base (systemConfig, logger, organizationContext) {
        }

        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
            try {
                var inputJPhase = JToken.Parse(actionInstance.InputJson);

                using (SqlConnection connection = GetOpenConnection()) {
                    using (SqlTransaction transaction = connection.BeginTransaction()) {
                        // Reading the row before the form loads keeps the pre-change values that
                        // ValidateCostType compares against.
                        JobPhaseCostType costType = GetJobPhaseCostTypeId(inputJPhase.SelectToken("__key"), transaction);

                        if (costType == null) {
                            return Task.FromResult(ActionFailed("No records for provided key found in Vista DB", "", "Not Found"));
                        }

                        Form jphaseCTform = FormFactory.LoadForm<Form>("JCJPCostTypes", transaction, "JCCo");
                        var inputJCustomFields = inputJPhase.SelectToken("__custom_fields");

                        jphaseCTform.Load(costType.KeyID, transaction);

                        jphaseCTform.SetFormPropertiesAndActivateFromJToken(inputJPhase, transaction);
                        jphaseCTform.SetFormPropertiesAndActivateFromJToken(inputJCustomFields, transaction);

                        // Validation runs after the form has taken the input values but before
                        // Save; a failure returns without Save or Commit.
                        var validationErrors = ValidateCostType(inputJPhase, costType);

                        if (validationErrors.Any()) {
                            return Task.FromResult(QueuedActionHandlerOutcome.Failed(new ActionErrorResponse {
                                Code = ActionErrorResponseCode.BadRequest,
                                Errors = validationErrors
                            }));
                        }

                        (bool saveSuccessful, var savedRecords, var jphaseCTfailedValidations) = jphaseCTform.Save(transaction);

                        if (!saveSuccessful) {
                            // Save failures use the default error conversion, unlike the plain job
                            // phase change handler.
                            return Task.FromResult(QueuedActionHandlerOutcome.Failed(jphaseCTfailedValidations.ConvertToDefaultActionErrorResponse()));
                        }

                        var savedRecord = savedRecords.Single();

                        // Mapping onto JobPhaseKey gives the JCCo, Job, PhaseGroup and Phase used
                        // to find the parent phase.
                        var output = JsonConvert.DeserializeObject<JobPhaseKey>(JsonConvert.SerializeObject(savedRecord));

                        // The lookup runs before Commit on the same transaction and uses
                        // FirstOrDefault, so with no matching phase the returned key is null.
                        var key = GetCostTypeParentKeyId(output, transaction);

                        transaction.Commit();

                        return Task.FromResult(QueuedActionHandlerOutcome.Successful(key, GetCacheChanges(key)));
                    }
                }
            }
            catch (Exception e) {
                Logger.Error(e.Message, e);
                return Task.FromResult(QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1 {
                    Code = "Unexpected Error",
                    Errors = new System.Collections.Generic.List<ActionError> {
                        new ActionError {
                            Text = e.Message
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Blocks one combination: inactivating a cost type that is active in the database while
        /// also sending a different UM. Example: stored ActiveYN "Y" and UM "EA" with input
        /// ActiveYN "N" and UM "HR" gives one UM error, while input UM "EA", an input without UM,
        /// or a stored ActiveYN of "N" gives none. Comparisons are exact string matches, so "n"
        /// does not count as inactivating.
        /// </summary>
        private List<DetailedError> ValidateCostType(JToken inputJPhase, JobPhaseCostType dbCostType) {
            var errors = new List<DetailedError>();

            if (inputJPhase.SelectToken("ActiveYN")?.ToString() == "N" && 
                dbCostType.ActiveYN == "Y" && 
                inputJPhase.SelectToken("UM") != null) {
                if (inputJPhase.SelectToken("UM")?.ToString() != dbCostType.UM) {
                    errors.Add(new DetailedError {
                        Source = new List<string>() { 
                            "UM"
                        },
                        Text = "Cannot inactivate cost type and change the UM in a single operation."
                    });
                }
            }

            return errors;
        }

        /// <summary>
        /// Reads the parent JCJP phase row matching the four phase fields of the saved cost type,
        /// on the caller's transaction; returns null when none matches.
        /// </summary>
        private JobPhaseKey GetCostTypeParentKeyId(JobPhaseKey savedRecord, IDbTransaction transaction) {
            return transaction.Connection.Query<JobPhaseKey>(@"SELECT KeyID, JCCo, Job, PhaseGroup, Phase
                    FROM JCJP WITH (NOLOCK) 
                    WHERE Phase = @Phase 
                        AND JCCo = @JCCo 
                        AND Job = @Job 
                        AND PhaseGroup = @PhaseGroup",
                        new {
                            JCCo = savedRecord.JCCo,
                            Job = savedRecord.Job,
                            PhaseGroup = savedRecord.PhaseGroup,
                            Phase = savedRecord.Phase
                        },
                        transaction
                    ).FirstOrDefault();
        }

        /// <summary>
        /// Finds the JCCH row named by the input key and returns null when none matches, which the
        /// caller turns into "Not Found". A missing "__key" makes the KeyID indexer throw, and the
        /// caller's catch reports it as an unexpected error.
        /// </summary>
        private JobPhaseCostType GetJobPhaseCostTypeId(JToken inputKey, IDbTransaction transaction) {
            // Without a KeyID property the row is matched on all five natural key fields; a
            // missing field throws, and the caller's catch reports it.
            if(inputKey["KeyID"] == null) {
                return transaction.Connection.Query<JobPhaseCostType>(@"SELECT * 
                        FROM JCCH WITH (NOLOCK) 
                        WHERE JCCo = @JCCo 
                        AND Job = @Job 
                        AND PhaseGroup = @PhaseGroup 
                        AND Phase = @Phase 
                        AND CostType = @CostType",
                        new {
                            JCCo = inputKey["JCCo"].Value<int>(),
                            Job = inputKey["Job"].Value<string>(),
                            PhaseGroup  = inputKey["PhaseGroup"].Value<int>(),
                            Phase  = inputKey["Phase"].Value<string>(),
                            CostType  = inputKey["CostType"].Value<int>()
                        },
                        transaction
                    ).FirstOrDefault();
            }

            // With a KeyID, that id alone selects the row and the other key fields are ignored.
            return transaction.Connection.Query<JobPhaseCostType>(@"SELECT * 
                    FROM JCCH WITH (NOLOCK) 
                    WHERE KeyID = @KeyID",
                new {
                    KeyID = inputKey["KeyID"].Value<int>()
                },
                transaction
            ).FirstOrDefault();
        }
    }
}
