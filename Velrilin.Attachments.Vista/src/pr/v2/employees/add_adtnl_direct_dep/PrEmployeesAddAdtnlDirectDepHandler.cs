/*
 * Handles a queued action that adds an additional direct deposit record for an employee. The input
 * JSON is parsed first. Inside one transaction, a new PRDirDep form record is added for the
 * company, filled from the input, validated and saved. Cache changes for the employee are gathered
 * before the commit. Validation failures return before the commit, so disposing the transaction
 * discards the work. Any exception becomes a generic failed outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ActionProcessor;
using ActionInstance = Velrilin.Core.InterfaceSystem.ActionInstance;


namespace Velrilin.Attachments.Vista.pr.v2.employees.add_adtnl_direct_dep
{
    public class PrEmployeesAddAdtnlDirectDepHandler : PrEmployeeActionHandlerBase
    {
        public PrEmployeesAddAdtnlDirectDepHandler(ActionProcessorConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(actionProcessorServiceConfig, systemConfig, logger,
            organizationContext)
        {
        }


        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            // Runs the synchronous handler on the calling thread and wraps its outcome in an
            // already completed task.
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Parsing happens before any connection opens, so malformed JSON fails straight
                // into the catch.
                var input = JObject.Parse(actionInstance.InputJson);

                using (var conn = GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {
                    var adtnlDeductForm = FormFactory.LoadForm<Form>("PRDirDep", transaction, "PRCo");


                    // A missing or non-numeric PRCo or Employee throws here, and the catch reports
                    // it as an Unexpected Error.
                    int PRCo = input["PRCo"].Value<int>();
                    int employee = input["Employee"].Value<int>();
                    
                    // The record is created for the company first. Only after that are the input
                    // values applied to it and the additional-deposit rules checked.
                    adtnlDeductForm.Add(transaction, PRCo);
                    adtnlDeductForm.SetFormPropertiesAndActivateFromJToken(input, transaction);
                    adtnlDeductForm.ValidateAdtnlDirDep(transaction);

                    var (success, output, validationResults) = adtnlDeductForm.Save(transaction);

                    // Returning here skips Commit, and disposing the transaction leaves nothing
                    // saved.
                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(FormExtensions.ConvertToDefaultActionErrorResponse(validationResults));
                    }

                    // Cache changes are collected before the commit, so a throw here also leaves
                    // the save uncommitted.
                    var cacheChanges = GetCacheChanges(PRCo, employee);

                    transaction.Commit();
                    // Seq is echoed from the input rather than taken from the save output.
                    return QueuedActionHandlerOutcome.Successful(
                        new
                        {
                            PRCo = PRCo,
                            Employee = employee,
                            Seq = input["Seq"].Value<int>()
                        }, cacheChanges);
                }
            }
            catch (Exception e)
            {
                // The exception message is returned with an empty field name.
                return ActionFailed($"Unexpected Error: {e.Message}", "", "Unexpected Error");
            }
        }
    }
}
