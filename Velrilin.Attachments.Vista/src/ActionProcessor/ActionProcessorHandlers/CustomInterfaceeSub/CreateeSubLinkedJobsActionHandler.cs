/*
 * Accepts a queued action whose input JSON describes an eSub linked job, checks that its Job value
 * is not blank, and reports success with the deserialized object plus one cache change; nothing is
 * written to a database here. HandleQueuedActionAsync parses and validates the payload, then
 * GetCacheChanges builds a single upsert entry keyed by the action's data object, and the outcome
 * carries both back to the caller.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.CustomInterfaceeSub
{
    public class CreateeSubLinkedJobsActionHandler : ActionHandlerBase
    {
        public CreateeSubLinkedJobsActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject jObject = JObject.Parse(actionInstance.InputJson);

                if (jObject == null)
                {
                    throw new ValidationException("Action instance cannot be null.");
                }

                var eSubLinkedJob = jObject.ToObject<eSubLinkedJob>();
                // Null, empty or whitespace-only Job values such as "  " are rejected, and the
                // ValidationException is turned into a failed outcome below.
                if (string.IsNullOrWhiteSpace(eSubLinkedJob.Job))
                {
                    throw new ValidationException($"Invalid Job.");
                }

                return QueuedActionHandlerOutcome.Successful(eSubLinkedJob, GetCacheChanges(eSubLinkedJob, actionInstance));
            }
            catch (ValidationException exception)
            {
                // Only ValidationException is caught, so a JSON parse error from JObject.Parse
                // propagates to the caller instead of becoming a failed outcome.
                var message = $"Error creating eSub linked job: {exception.Message}";
                this.Logger.Error(message);
                return QueuedActionHandlerOutcome.Failed(new { error = message });
            }
        }

        private static Dictionary<string, object> GetCacheChanges(eSubLinkedJob eSubLinkedJob, ActionInstance actionInstance)
        {
            var cacheAction = new { action = @"upsert", data = eSubLinkedJob };
            // The key joins the interface code, its version and the data object's URL part; for
            // example code "ab", version 2 and URL part "jobs" give "ab/2/data/jobs".
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            // The value is a one-element array, so the cache receives a list of actions holding a
            // single upsert that carries the whole linked job.
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return cache;
        }
    }
}
