/*
 * Adds a job from a queued action. The JSON input becomes a JobRequest, a job id is filled in if
 * missing, JobServices validates the job, and a JobAddRq request goes through the MBXML client. On
 * success the new job is read through JobsDataReader, cache changes are derived from it, and the
 * outcome carries its idnum and job_id. A validation failure or an MBXML error ends the action as
 * Failed. One open connection serves the id lookup, validation and read-back, and it is disposed
 * on every return path.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.DataAccess;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs.@add
{
    public class AddJobActionHandler : ActionHandlerBase
    {
        private readonly IMbxmlClient _mbxmlApiClient;

        public AddJobActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig sage100SystemConfig, IMbxmlClient mbxmlApiClient) : base(logger, organizationContext, sage100SystemConfig)
        {
            _mbxmlApiClient = mbxmlApiClient;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var job = JsonConvert.DeserializeObject<JobRequest>(actionInstance.InputJson);

            using (SqlConnection connection = SystemConfig.GetOpenConnection())
            {
                // The id is assigned before validation and request building, so both see the id
                // the job will be saved under.
                if (!job.JobId.HasValue)
                {
                    job.JobId = MutexDataAccess.QueryNextRecNum("actrec", connection);
                }

                var errorResponse = await JobServices.ValidateAsync(job, connection);
                if (errorResponse != null)
                {
                    return QueuedActionHandlerOutcome.Failed(errorResponse);
                }

                var partialRequest = JobAddRq.GetPartialRequest(job); 
                // The status is read from the response XML. Both XML strings are kept so that a
                // failure can be logged together with the request that caused it.
                var (rqXml, rsXml) = _mbxmlApiClient.SubmitRequest(partialRequest);
                var mbxmlStatus = new MbxmlStatus(rsXml);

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

                // jobData parsed from the response is passed with the open connection to
                // JobsDataReader, and its result feeds both the cache changes and the returned
                // ids.
                var jobData = JobAddRs.GetData(rsXml);
                var sageObject = JobsDataReader.GetSage100Object(jobData, connection);

                var cacheChanges = GetCacheChanges(actionInstance, sageObject);

                return QueuedActionHandlerOutcome.Successful(new
                {
                    Id = sageObject["idnum"],
                    job_id = sageObject["job_id"]
                }, cacheChanges);
            }
        }
    }
}
