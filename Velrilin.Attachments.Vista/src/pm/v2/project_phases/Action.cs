/*
 * Handles a queued action that adds a project phase in a single SQL transaction. It parses the
 * input JSON, fills and saves a project-phase form, and then adds cost types using the saved
 * phase. The cost types come either from the input's CostTypes entries through a second form or
 * from a stored procedure. The work is committed only when both steps succeed. The handler then
 * returns a key built from the saved record and cache changes computed through the job-phase
 * utilities. Any exception is logged and turned into a failed outcome.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor;
using Dapper;
using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.jc.v2.job_phases;
using System.Threading;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.pm.v2.project_phases
{
    public class AddHandler
        : ActionHandlerBase
    {
        public AddHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext){}

        /// <summary>
        /// Loads the "PMProjectPhases" form inside the caller's transaction, so its reads and saves
        /// share that transaction.
        /// </summary>
        protected Form GetProjectPhaseForm(IDbTransaction transaction)
        {
            var form = FormFactory.LoadForm<Form>("PMProjectPhases", transaction);

            return form;
        }

        /// <summary>
        /// Loads the cost-type form, passing the extra "PMCo" argument to the factory, inside the
        /// same transaction.
        /// </summary>
        protected Form GetProjectPhaseCostTypeForm(IDbTransaction transaction)
        {
            var form = FormFactory.LoadForm<Form>("PMCostTypes", transaction, "PMCo");

            return form;
        }

        /// <summary>
        /// Returns null on success and a Failed outcome when any cost-type save fails validation.
        /// It throws when the stored procedure reports failure, which the caller's catch turns into
        /// an ActionFailed result.
        /// </summary>
        protected async Task<QueuedActionHandlerOutcome> AddProjectPhasesCostType(JToken projectPhaseJToken, IDbTransaction tran, int pmco, string project, string phase, string pphase)
        {
            // The branch depends on whether a CostTypes token exists. An empty CostTypes array
            // still takes this branch, runs no loop iterations and returns null, so the stored
            // procedure is not called. A missing CostTypes goes to the else branch.
            if (projectPhaseJToken["CostTypes"]?.Values() is { } costType)
            {
                var projectPhaseCostTypesForm = GetProjectPhaseCostTypeForm(tran);

                var results = new List<(bool success, IEnumerable<IDictionary<string, object>> savedRecords, IEnumerable<ValidationResult> validationResults)>();
                
                foreach (var costTypeEntry in projectPhaseJToken["CostTypes"].Values<JObject>())
                {
                    var customFields = costTypeEntry.SelectToken("__custom_fields");

                    // Add starts a new record for the company on the same form instance for each
                    // entry.
                    projectPhaseCostTypesForm.Add(tran, pmco);

                    // The phase-level fields are applied first, then the entry's own fields, then
                    // its custom fields. Each cost-type record therefore gets the shared phase
                    // values plus its own.
                    projectPhaseCostTypesForm.SetFormPropertiesAndActivateFromJToken(projectPhaseJToken, tran);
                    projectPhaseCostTypesForm.SetFormPropertiesAndActivateFromJToken(costTypeEntry, tran);
                    projectPhaseCostTypesForm.SetFormPropertiesAndActivateFromJToken(customFields, tran);

                    // ActiveYN is set to 'Y' only when the input left it unset.
                    projectPhaseCostTypesForm.ApplyDefaultValueIfNotSet("ActiveYN", 'Y', tran);

                    // Every entry is saved even if an earlier one failed. Failures are collected
                    // and reported together below.
                    var saveResult = projectPhaseCostTypesForm.Save(tran);
                    results.Add(saveResult);
                }

                // All validation results from the failed saves are merged into one response. The
                // caller returns it without committing.
                if (results.Any(x => x.success == false))
                {
                    return QueuedActionHandlerOutcome.Failed(results.Where(x => x.success == false).SelectMany(x => x.validationResults).ConvertToActionErrorResponse());
                }

                return null;
            }
            else
            {
                // With no CostTypes in the input, the stored procedure initializes cost types for
                // the phase. The project is passed as the job and the saved phase as the phase.
                DynamicParameters p = new DynamicParameters();
                p.Add("@jcco", pmco);
                p.Add("@job", project);
                p.Add("@phase", phase);
                p.Add("@pphase", pphase);
                p.Add("@RETURN_VALUE", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
                p.Add("@msg", dbType: DbType.String, size: 255, direction: ParameterDirection.Output);

                await tran.Connection.ExecuteAsync("[bspPMJCCHInitialize]", param: p, transaction: tran, commandType: CommandType.StoredProcedure);

                // A return value other than 1 counts as success, so 0 returns null. A value of 1
                // throws with the procedure's @msg text as the message.
                if (p.Get<int>("@RETURN_VALUE") != 1)
                {
                    return null;
                }

                throw new Exception(p.Get<string>("@msg"));
            }
        }

        /// <summary>
        /// Parses the input, saves the phase, adds its cost types and commits, in that order. Both
        /// the SqlConnection and the transaction are disposed by using blocks. Any return before
        /// Commit leaves the transaction uncommitted, so nothing from the phase or cost-type saves
        /// persists.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var projectPhaseToken = JToken.Parse(actionInstance.InputJson);

                // PMCo is required. A missing value throws here and is reported by the catch
                // block.
                var pmco = projectPhaseToken["PMCo"].ToObject<int>();
                var project = projectPhaseToken.Value<string>("Project");
                
                using (var conn = new SqlConnection(SystemConfig.ConnectionString))
                {
                    await conn.OpenAsync(cancellationToken);
                    using (var tran = conn.BeginTransaction())
                    {
                        var projectPhaseForm = GetProjectPhaseForm(tran);

                        projectPhaseForm.Add(tran, pmco);

                        // Top-level input fields are applied before the custom fields.
                        projectPhaseForm.SetFormPropertiesAndActivateFromJToken(projectPhaseToken, tran);

                        var customFields = projectPhaseToken.SelectToken("__custom_fields");
                        projectPhaseForm.SetFormPropertiesAndActivateFromJToken(customFields, tran);

                        projectPhaseForm.ValidateActiveRecord();

                        // The PayStatus property value is captured before the save and later
                        // passed to the stored procedure as @pphase. It is null when the form has
                        // no such property.
                        var pphase = projectPhaseForm.GetProperty(PHFormProperties.PayStatus)?.Value.ToString();

                        var (success, savedRecords, validationResults) = projectPhaseForm.Save(tran);

                        // Success/Error Check
                        if (!success)
                        {
                            return QueuedActionHandlerOutcome.Failed(validationResults.ConvertToActionErrorResponse());
                        }
                        
                        // Exactly one saved record is expected. More than one makes
                        // SingleOrDefault throw, which ends in the catch block.
                        var projectPhaseSaveResult = savedRecords.SingleOrDefault();

                        if (projectPhaseSaveResult == null)
                        {
                            Logger.Error("Project Phase has a true save status but no save record set.");

                            return ActionFailed(tran, "Project Phase has a true save status but no save record set.", "", "Unexpected Error");
                        }

                        // The phase from the saved record is used rather than the input value, so
                        // the cost-type step sees what was actually stored.
                        var savedPhase = projectPhaseSaveResult["Phase"].ToString();

                        var projectPhaseCostTypeOutcome = await AddProjectPhasesCostType(projectPhaseToken, tran, pmco, project, savedPhase, pphase);

                        // Returns before Commit, so the phase insert is rolled back together with
                        // the cost types.
                        if (projectPhaseCostTypeOutcome != null)
                        {
                            return projectPhaseCostTypeOutcome;
                        }

                        tran.Commit();

                        // The saved record dictionary is round-tripped through JSON into
                        // ProjectPhaseKey, with fields matched by name. Nullable fields absent
                        // from the record stay null, and a missing PhaseGroup stays 0.
                        var keyFromForm = JsonConvert.DeserializeObject<ProjectPhaseKey>(JsonConvert.SerializeObject(projectPhaseSaveResult));

                        return QueuedActionHandlerOutcome.Successful(keyFromForm, GetCacheChanges(keyFromForm));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return ActionFailed(ex.Message, "", "Unexpected Error");
            }
        }

        /// <summary>
        /// Cache changes are computed as for a job phase, by converting the key through
        /// ToJobPhaseKey.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(ProjectPhaseKey projectPhaseKey)
        {
            return JobPhaseUtil.GetJobPhaseCacheChanges(SystemConfig, Logger, projectPhaseKey.ToJobPhaseKey());
        }
    }

    /// <summary>
    /// ToJobPhaseKey maps PMCo to JCCo and Project to Job, and copies KeyID, PhaseGroup and Phase
    /// unchanged.
    /// </summary>
    public class ProjectPhaseKey
    {
        public long? KeyID { get; set; }
        public int? PMCo { get; set; }
        public string Project { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }

        public JobPhaseKey ToJobPhaseKey() => new JobPhaseKey()
        {
            KeyID = KeyID,
            JCCo = PMCo,
            Job = Project,
            PhaseGroup = PhaseGroup,
            Phase = Phase
        };
    }
}
