/*
 * Deletes a job phase row named by the "__key" in a queued action's input and tells the cache to
 * drop the matching entry. The key is resolved to a row id first, with "Not Found" returned when
 * none exists; the delete then runs in its own connection and committed transaction. A foreign key
 * conflict naming the projection code constraint is turned into a "Bad Request" explaining that
 * estimate records must be removed first, while any other exception is logged and returned as an
 * "Unexpected Error".
 */
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.remove {
    public class Handler : JobPhaseActionHandlerBase {

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
            try {
                JobPhaseKey key = JsonConvert.DeserializeObject<JobPhaseKey>(JsonConvert.SerializeObject(JToken.Parse(actionInstance.InputJson)["__key"]));
                var keyId = GetJobPhaseKeyId(key);

                if (!keyId.HasValue)
                {
                    return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                }

                DeleteJobPhase(keyId.Value);

                // The cache entry is removed only after the delete has committed.
                return QueuedActionHandlerOutcome.Successful(new { Success = true }, DeleteFromCache(keyId.Value));
            }
            catch (Exception e) {
                // This case is recognised only by both substrings appearing in the exception
                // message, and it is returned without logging.
                if (e.Message.Contains("The DELETE statement conflicted with the REFERENCE constraint") && 
                    e.Message.Contains("FK_vJCProjectionCodePhaseCT_bJCCH")) {
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1 {
                        Code = "Bad Request",
                        Errors = new List<ActionError> {
                            new ActionError {
                                Text = "Estimates records exist for the JC Job Phases record and must be removed before deleting."
                            }
                        }
                    });
                }

                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1 {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError> {
                        new ActionError {
                            Text = e.Message
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Commits only if Execute returns; an exception leaves the transaction to roll back on
        /// dispose and propagates to the caller's catch.
        /// </summary>
        private void DeleteJobPhase(long keyId) {
            using (SqlConnection connection = GetOpenConnection()) {
                string sql = @"DELETE FROM JCJP WHERE KeyID = @KeyID";
                using (SqlTransaction transaction = connection.BeginTransaction()) {

                    connection.Execute(sql, new { KeyID = keyId }, transaction);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Produces one delete for the "jc/2/data/job_phases" cache keyed by the row id; for id 42
        /// the key is "keyid/42".
        /// </summary>
        private Dictionary<string, List<CacheChange>> DeleteFromCache(long keyId) {
            return new Dictionary<string, List<CacheChange>> {
                {
                    "jc/2/data/job_phases",
                    new List<CacheChange> {
                        new CacheChange {
                            Key = $"keyid/{keyId}",
                            Operation = "delete"
                        }
                    }
                }
            };
        }
    }
}
