/*
 * Two queued-action handlers change an existing job record or add a new one through a job master
 * form, each inside one SQL transaction. Each parses the action's input JSON and pushes its
 * fields, plus an optional "__custom_fields" object, onto the form. It commits only when the save
 * reports success and returns one saved record. It then builds cache changes from company, job and
 * key ID and returns them with the outcome. Exceptions inside the try block are logged and turned
 * into an "Unexpected Error" failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ActionProcessor;

namespace Velrilin.Attachments.Vista.jc.v2.jobs.change
{
    /// <summary>
    /// Updates an existing job identified either by KeyID or by the JCCo and Job pair.
    /// </summary>
    public class Handler : JobActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : 
            base(systemConfig, logger, organizationContext)
        {}

        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // The work runs synchronously on the calling thread, and the result is wrapped in an
            // already completed task.
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing happens before the try block, so bad JSON or a missing "__key" object throws
            // to the caller instead of becoming a failed outcome.
            var obj = JObject.Parse(actionInstance.InputJson);
            var custom_fields = obj["__custom_fields"];
            // An absent KeyID token gives null, which switches to the company-and-job lookup
            // below.
            int? key_ID = obj["__key"]["KeyID"]?.Value<int>();
            int? co = obj["__key"]["JCCo"]?.Value<int>();
            string job = obj["__key"]["Job"]?.Value<string>()?.Trim();

            try
            {
                using (SqlConnection conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    var form = GetJobMasterForm(tran);

                    if(key_ID == null)
                    {
                        // For example, a missing KeyID with JCCo 1 and Job "   " fails here as Bad
                        // Request, since the trimmed job is empty.
                        if(co == null || String.IsNullOrWhiteSpace(job))
                        {
                            string msg = "JCCo and Job must both be provided if KeyID is null.";
                            Logger.Error(msg);
                            return ActionFailed(msg, "", "Bad Request");
                        }

                        // A separate scratch form is added under the company just to pass the job
                        // value through the form. Reading Job back picks up any change the form
                        // made when it was set, so the lookup uses the form's representation
                        // rather than the raw input.
                        var keyForm = GetJobMasterForm(tran);
                        keyForm.Add(tran, co);

                        keyForm.SetProperty("Job", job, tran).ToString();
                        job = keyForm.GetProperty("Job").Value.ToString();

                        // The lookup runs without the open transaction, and a null result means no
                        // stored job matches. The log entry carries the company and job, while the
                        // returned message stays generic.
                        key_ID = GetKeyID((int)co, job);
                        if(key_ID == null)
                        {
                            string msg = $"No record was found in the database for Company {co} and Job {job}";
                            Logger.Error(msg);
                            return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                        }
                    }

                    // The stored record is loaded first, so input values overwrite it rather than
                    // starting from blank. Custom fields are applied second, so on any overlapping
                    // name their value is the last one written.
                    form.Load((int)key_ID, tran);
                    form.SetFormPropertiesAndActivateFromJToken(obj, tran);
                    
                    if (custom_fields is JObject)
                        form.SetFormPropertiesAndActivateFromJToken(custom_fields, tran);
                    // This must follow the two set calls, because those activate every property
                    // they touch.
                    form.DeactivateFormProperties(new[] { "JobStatus" }); //job status should only be changeable via close/reopen job actions

                    //update key info
                    job = form.GetProperty("Job").Value.ToString();
                    // Job and JCCo are re-read because the input may have changed them, and the
                    // cache changes must use the saved values. A non-numeric JCCo throws and is
                    // caught below.
                    co = int.Parse(form.GetProperty("JCCo").Value.ToString());

                    // Item1 is the success flag, Item2 the saved records and Item3 the errors.
                    // Returning before Commit leaves the transaction uncommitted, so disposing it
                    // rolls back.
                    var saveResult = form.Save(tran);
                    if (!saveResult.Item1)
                        return QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToDefaultActionErrorResponse());

                    // SingleOrDefault throws when more than one record comes back, and the catch
                    // block reports that as an unexpected error.
                    var savedRecord = saveResult.Item2.SingleOrDefault();
                    if (savedRecord == null)
                    {
                        var msg2 = "Job save status was true, but was not found in the saved record set.";
                        Logger.Error(msg2);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Unexpected Error",
                            Errors = new List<ActionError>() { new ActionError() { Text = msg2 } }
                        });
                    }

                    // Commit comes only after both the save flag and the saved-record check pass.
                    tran.Commit();

                    var output = new { Success = true };

                    // Cache changes are built after the commit, outside the transaction.
                    var cacheChanges = GetCacheChanges((int)co, job, (int)key_ID);

                    return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
                }
            }
            catch (Exception e)
            {
                // The exception message is returned to the caller as the error text.
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError() { Text = e.Message } }
                });
            }
        }
    }
}

namespace Velrilin.Attachments.Vista.jc.v2.jobs.add
{
    /// <summary>
    /// Creates a new job under a company and returns its company, job and assigned KeyID.
    /// </summary>
    public class Handler : JobActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : 
            base(systemConfig, logger, organizationContext)
        {}

        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var obj = JObject.Parse(actionInstance.InputJson);
            var custom_fields = obj["__custom_fields"];
            // JCCo is read before the try block, so a missing or unconvertible value throws to the
            // caller.
            int co = obj["JCCo"].Value<int>();
            string job = "";

            try
            {
                using (SqlConnection conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    Form form = GetJobMasterForm(tran);
                    // The new record is created under the company before any input is applied.
                    form.Add(tran, co);
                    form.SetFormPropertiesAndActivateFromJToken( obj, tran);

                    if (custom_fields is JObject)
                        form.SetFormPropertiesAndActivateFromJToken(custom_fields, tran);

                    form.ActivateFormProperties(new List<string>() { "JobStatus", "TaxGroup", "SecurityGroup" }); //these form properties should get default values if they're not being set like system data.

                    //fill in taxgroup, department, jobstatus, and optionally securitygroup
                    var contract = form.GetProperty("Contract").Value.ToString();
                    // Department and tax group defaults come from the contract named in the input.
                    var (department, taxGroup) = GetContractData(co, contract, tran);
                    form.ApplyDefaultValueIfNotSet("Department", department, tran);
                    form.ApplyDefaultValueIfNotSet("TaxGroup", taxGroup, tran);
                    // JobStatus falls back to 1 when the input gives no status.
                    form.ApplyDefaultValueIfNotSet("JobStatus", 1, tran);
                    // A delegate is passed, so the security group query runs only when
                    // ApplyDefaultValueIfNotSet invokes it.
                    form.ApplyDefaultValueIfNotSet("SecurityGroup", () => GetDefaultSecurityGroup(form, tran), tran);

                    // Job is read from the form before saving, so the output and cache use the
                    // value as the form holds it.
                    job = form.GetProperty("Job").Value.ToString();

                    var saveResult = form.Save(tran);

                    if (!saveResult.Item1)
                        return QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToDefaultActionErrorResponse());

                    var savedRecord = saveResult.Item2.SingleOrDefault();
                    if (savedRecord == null)
                    {
                        var msg2 = "Job save status was true, but was not found in the saved record set.";
                        Logger.Error(msg2);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Unexpected Error",
                            Errors = new List<ActionError>() { new ActionError() { Text = msg2 } }
                        });
                    }

                    tran.Commit();

                    // The new KeyID is read from the saved record and parsed from its string form.
                    var output = new { JCCo = co, Job = job, KeyID = int.Parse(savedRecord["KeyID"].ToString()) };
                    var cacheChanges = GetCacheChanges(co, job, output.KeyID);

                    return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError() { Text = e.Message } }
                });
            }
        }

        /// <summary>
        /// Returns null unless the company setting read from the form is "Y", in which case a
        /// default security group is required.
        /// </summary>
        private int? GetDefaultSecurityGroup(IForm form, IDbTransaction transaction)
        {
            int? securityGroup = null;
            //Use default security group from bJob when company setting use jobsecurity is set to yes.
            if (form.GetProperty(206).GetValue<string>() == "Y")
            {
                var stmt = @"SELECT DfltSecurityGroup FROM DDDTShared WITH (NOLOCK) WHERE Datatype=@Datatype";
                // The query runs on the handler's connection within its transaction. ExecuteScalar
                // gives null both when no row exists and when the column is NULL.
                securityGroup = transaction.Connection.ExecuteScalar<int?>(stmt, new { Datatype = "bJob" }, transaction: transaction);
                // The exception passes out through ApplyDefaultValueIfNotSet into the handler's
                // catch block, where it becomes an "Unexpected Error" failure and the transaction
                // is not committed.
                if (securityGroup == null)
                    throw new ArgumentNullException("Security Group value required since bJob default security group does not exist.");
            }

            return securityGroup;
        }
    }
}
