/*
 * Adds a job phase record inside one SQL transaction, then either saves the cost types listed in
 * the payload or runs a stored procedure for the new phase. The input JSON and its __custom_fields
 * fill the job phase form. After a successful save, the single returned record supplies Job and
 * Phase. Any failed save or procedure result leaves the transaction uncommitted, so disposing it
 * rolls back every insert and a failed outcome carrying the errors is returned. Only full success
 * commits and returns the new key with its cache changes.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.add
{
    /// <summary>
    /// GetJobPhaseForm, GetJobPhaseCostTypeForm and GetCacheChanges are inherited from the base
    /// class, and each call opens its own connection.
    /// </summary>
    public class Handler : JobPhaseActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Never lets an exception escape. A malformed InputJson, a missing JCCo or more than one
        /// saved record is caught, logged and returned as an Unexpected Error outcome.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var handlerOutcome = QueuedActionHandlerOutcome.Successful();

            try
            {
                var json = JToken.Parse(actionInstance.InputJson);
                var dynamicCustomFields = json.SelectToken("__custom_fields");

                // retrieve fields for value
                var jccoValue = json["JCCo"].ToObject<int>();

                // The transaction is disposed when the block exits, including on the early return
                // after failed cost types. A SqlTransaction disposed without Commit is rolled
                // back, which also undoes the job phase insert.
                using (var connection = new SqlConnection(SystemConfig.ConnectionString))
                {
                    // open
                    connection.Open();

                    // execute in transaction
                    using (var transaction = connection.BeginTransaction())
                    {
                        // get dynamic job phases formset
                        var jcJobPhasesForm = GetJobPhaseForm(transaction);

                        // add
                        jcJobPhasesForm.Add(transaction, jccoValue);

                        // set incoming field values and activate
                        jcJobPhasesForm.SetFormPropertiesAndActivateFromJToken(json, transaction);
                        // Custom fields are applied after the main payload, so a custom field with
                        // the same name as a standard property is the value set last.
                        jcJobPhasesForm.SetFormPropertiesAndActivateFromJToken(dynamicCustomFields, transaction);
                        jcJobPhasesForm.ValidateActiveRecord();

                        // get parent phase
                        var pPhase = jcJobPhasesForm.GetProperty(24).Value;

                        // save
                        var saveResult = jcJobPhasesForm.Save(transaction);

                        // ensure success
                        if (!saveResult.Item1)
                        {
                            // Item1 is the success flag, Item2 the saved records and Item3 the
                            // validation results. On failure nothing is committed, and the
                            // validation results become the error response.
                            handlerOutcome = QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToActionErrorResponse());
                        }
                        else
                        {
                            // successful?
                            var jcJobPhases = saveResult.Item2.SingleOrDefault();
                            // SingleOrDefault yields null for an empty record set but throws for
                            // more than one record, which the outer catch reports as an unexpected
                            // error.
                            if (jcJobPhases == null)
                            {
                                var errorText = "Job Phase has a true save status but no save record set.";
                                Logger.Error(errorText);
                                handlerOutcome = QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                                {
                                    Code = "Unexpected Error",
                                    Errors = new List<ActionError>() { new ActionError() { Text = errorText } }
                                });
                            }
                            else
                            {
                                // get keys
                                var job = jcJobPhases["Job"];
                                // Job and Phase come from the saved record, not the input JSON,
                                // and only the stored procedure branch uses them.
                                var phase = jcJobPhases["Phase"];

                                // do cost types exist?
                                var jcCostTypesArray = json["CostTypes"]?.Values();
                                // Only a missing CostTypes property selects the stored procedure.
                                // An empty CostTypes array is non-null, so the loop runs zero
                                // times and neither path adds cost types.
                                if (jcCostTypesArray != null)
                                {
                                    // get the sibling category form set
                                    var jcCostTypesForm = GetJobPhaseCostTypeForm(transaction);

                                    // process cost types 
                                    var costTypesSaveResult = new List<(bool, IEnumerable<IDictionary<string, object>>, IEnumerable<ValidationResult>)>();
                                    // Each element must be a JSON object for the JObject cast. For
                                    // each one the shared form gets its own Add, then the parent
                                    // payload, then the element, then its custom fields. So a name
                                    // present in both the parent and the cost type ends with the
                                    // cost type's value.
                                    foreach (JObject jToken in json["CostTypes"].Values<JObject>())
                                    {
                                        // separate cost types out from payload
                                        var dynamicCustomFields2 = jToken.SelectToken("__custom_fields");

                                        // ensure addt'l records are registered as part of uow
                                        jcCostTypesForm.Add(transaction, jccoValue);

                                        // set parent-key properties on child form
                                        jcCostTypesForm.SetFormPropertiesAndActivateFromJToken(json, transaction);

                                        // set incoming cost type values and activate
                                        jcCostTypesForm.SetFormPropertiesAndActivateFromJToken(jToken, transaction);

                                        // set custom fields, if any
                                        jcCostTypesForm.SetFormPropertiesAndActivateFromJToken(dynamicCustomFields2, transaction);

                                        // save child
                                        jcCostTypesForm.ApplyDefaultValueIfNotSet("ActiveYN", 'Y', transaction);
                                        // Results are collected instead of stopping at the first
                                        // failure, so every cost type is attempted and all their
                                        // errors are reported together.
                                        var costTypesResult = jcCostTypesForm.Save(transaction);

                                        // track child save outcomes
                                        costTypesSaveResult.Add(costTypesResult);
                                    }

                                    // ensure success
                                    if (costTypesSaveResult.Any(x => !x.Item1))
                                    {
                                        // Errors from every failed cost type are merged into one
                                        // response. Returning here skips Commit, so the job phase
                                        // insert is rolled back as well.
                                        handlerOutcome = QueuedActionHandlerOutcome.Failed(costTypesSaveResult.Where(x => !x.Item1).SelectMany(x => x.Item3).ConvertToActionErrorResponse());
                                        return handlerOutcome;
                                    }
                                }
                                else
                                {
                                    // The procedure runs on the same connection and transaction,
                                    // with the company, the saved job and phase, and the parent
                                    // phase read from property 24.
                                    var parameters = new DynamicParameters();
                                    parameters.Add("@jcco", jccoValue);
                                    parameters.Add("@job", job);
                                    parameters.Add("@phase", phase);
                                    parameters.Add("@pphase", pPhase);
                                    parameters.Add("@RETURN_VALUE", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
                                    parameters.Add("@msg", dbType: DbType.String, size: 255, direction: ParameterDirection.Output);
                                    await connection.ExecuteAsync("[bspJCAddJCCHFromJCPC]", parameters, commandType: CommandType.StoredProcedure, transaction: transaction);
                                    // A return value of 1 counts as failure. The @msg text becomes
                                    // the exception message, which the outer catch returns after
                                    // the uncommitted transaction rolls back.
                                    if (parameters.Get<int>("@RETURN_VALUE") == 1)
                                    {
                                        throw new Exception(parameters.Get<string>("@msg"));
                                    }
                                }

                                // success, commit
                                transaction.Commit();

                                // parse out key
                                var key = JsonConvert.DeserializeObject<JobPhaseKey>(JsonConvert.SerializeObject(jcJobPhases));

                                // set successful outcome, include cache changes
                                handlerOutcome = QueuedActionHandlerOutcome.Successful(key, GetCacheChanges(key));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                handlerOutcome = QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError() { Text = ex.Message } }
                });
            }

            return handlerOutcome;
        }
    }
}
