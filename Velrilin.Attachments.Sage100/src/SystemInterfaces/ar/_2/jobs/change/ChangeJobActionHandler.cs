/*
 * Changes an existing job from a queued action. It follows the add handler's path, using JobModRq
 * and JobModRs in place of the add types, and it assigns no id, so JobId is used as given.
 * JobServices.LoadNameAndShortNameAsync runs first and validation second. An MBXML error is logged
 * with both XML documents and fails the action with the status message. On success the job is read
 * through JobsDataReader for cache changes, and the outcome holds only Success = true.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs.change
{
    public class ChangeJobActionHandler : ActionHandlerBase
    {
        private readonly IMbxmlClient _mbxmlApiClient;

        public ChangeJobActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig sage100SystemConfig, IMbxmlClient mbxmlApiClient) : base(logger, organizationContext, sage100SystemConfig)
        {
            _mbxmlApiClient = mbxmlApiClient;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var job = JsonConvert.DeserializeObject<JobRequest>(actionInstance.InputJson);

            using (SqlConnection connection = SystemConfig.GetOpenConnection())
            {
                // This runs before ValidateAsync on the same connection, so validation sees the
                // job as this call leaves it. Swapping the two calls changes what is validated.
                await JobServices.LoadNameAndShortNameAsync(job, connection);

                var errorResponse = await JobServices.ValidateAsync(job, connection);
                if (errorResponse != null)
                {
                    return QueuedActionHandlerOutcome.Failed(errorResponse);
                }

                var partialRequest = JobModRq.GetPartialRequest(job);
                var (rqXml, rsXml) = _mbxmlApiClient.SubmitRequest(partialRequest);
                var mbxmlStatus = new MbxmlStatus(rsXml);

                // The failure text is the MBXML status message, passed through unchanged.
                if (mbxmlStatus.IsError()) {

                    Logger.ErrorResponse(rqXml, rsXml);
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new System.Collections.Generic.List<ActionError>() { new ActionError
                        {
                            Text = mbxmlStatus.StatusMessage
                        } }
                    });
                }

                var jobData = JobModRs.GetData(rsXml);
                var sageObject = JobsDataReader.GetSage100Object(jobData, connection);

                var cacheChanges = GetCacheChanges(actionInstance, sageObject);

                // Unlike the add handler, this returns no ids, so the changed data reaches callers
                // only through cacheChanges.
                return QueuedActionHandlerOutcome.Successful(new
                {
                    Success = true
                }, cacheChanges);
            }
        }
    }
}
