/*
 * Handles a queued upsert of a job phase. It parses the action's input JSON, gets an access token
 * for its company, and sends the phase through the JC action client. It then reads the saved phase
 * back from the Spectrum database and reports it as an upsert cache change. A token error or a
 * failed add ends in a failed outcome; a phase that cannot be read back makes it throw.
 */
using System;

using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Spectrum.Extensions;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using Velrilin.Core;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases.upsert
{
    using System.Threading;
    using System.Threading.Tasks;
    using GnetLogger;
    using Newtonsoft.Json.Linq;

    public class UpsertJobPhaseHandler : SpectrumActionHandlerBase
    {
        private readonly IJcActionHandlerClient _actionHandlerClient;
        /// <summary>
        /// Built without a service job context; only GetSingleJobPhase is called on it here.
        /// </summary>
        private readonly JobPhasesDataReader _dataReader;


        public UpsertJobPhaseHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IJcActionHandlerClient actionHandlerClient, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext, IAppNetworkExplorerClient appNetworkExplorerClient) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new JobPhasesDataReader(spectrumSystemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var phaseObj = JObject.Parse(actionInstance.InputJson);
            var tokenResult = await GetAuthenticationToken(phaseObj["Company_Code"].ToString(), cancellationToken);
            if (tokenResult.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResult.GetErrorResult());
            }
            // AddJobPhase is called synchronously inside this async method.
            var result = _actionHandlerClient.AddJobPhase(phaseObj, tokenResult.AccessToken);
            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            // The read-back pads the phase code to the job's mask, so input without leading zeros
            // still finds the saved row.
            var resultingObject = _dataReader.GetSingleJobPhase(phaseObj["Company_Code"].ToString(),
                phaseObj["Job_Number"].ToString(),
                phaseObj["Phase_Code"].ToString(), phaseObj["Cost_Type"].ToString());

            if (resultingObject == null)
                throw new Exception(
                    $"Job Phase record not found after saving. CompanyCode: '{phaseObj["Company_Code"]}', JobNumber: '{phaseObj["Job_Number"]}', PhaseCode: '{phaseObj["Phase_Code"]}', CostType: '{phaseObj["Cost_Type"]}'");

            // The outcome's keys come from the read-back row, not the input, so they carry the
            // values as the database holds them.
            var cacheChanges = GetCacheChanges(actionInstance, resultingObject, "upsert");
            return QueuedActionHandlerOutcome.Successful(new
            {
                Company_Code = resultingObject["Company_Code"],
                Job_Number = resultingObject["Job_Number"],
                Phase_Code = resultingObject["Phase_Code"],
                Cost_Type = resultingObject["Cost_Type"]
            }, cacheChanges);
        }
    }
}
