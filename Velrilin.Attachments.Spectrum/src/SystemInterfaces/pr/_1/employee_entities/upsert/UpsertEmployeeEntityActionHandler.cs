/*
 * Upserts one employee entity through the PR action client and reports the stored result. The
 * queued action's input carries the record's fields plus a "__key" object, and the handler copies
 * the three key fields from it to the top level. It then gets an access token for the key's
 * company, sends the upsert and reads the entity back with EmployeeEntitiesDataReader. That
 * read-back row feeds both the "upsert" cache change and the key fields returned as the outcome,
 * so those values come from the database rather than from the input.
 */
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_entities.upsert
{
    public class UpsertEmployeeEntityActionHandler : SpectrumActionHandlerBase
    {

        private IPrActionHandlerClient _actionHandlerClient;

        public UpsertEmployeeEntityActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
                        var upsertEntityInput = JObject.Parse(actionInstance.InputJson);
            // If the input has no "__key" object, keyInput is null and the indexers below throw.
            var keyInput = upsertEntityInput.SelectToken("__key");

            // Insert the human key input back into the input
            upsertEntityInput.Add("Employee_Code", keyInput["Employee_Code"]);
            // JObject.Add throws if the input already has a top-level property with the same name,
            // so these three fields may appear only under "__key". The "__key" object itself stays
            // in the payload sent to the client.
            upsertEntityInput.Add("Company_Code", keyInput["Company_Code"]);
            upsertEntityInput.Add("Entity_Code", keyInput["Entity_Code"]);


            // The token is requested for the key's company. Any token error ends the action before
            // anything is sent.
            var tokenResult = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);
            if (tokenResult.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResult.GetErrorResult());
            }

            // The upsert call is synchronous and is not given the cancellation token. A failed
            // result ends the action with the client's error and skips the read-back.
            var result = _actionHandlerClient.UpsertEmployeeEntity(
                upsertEntityInput,
                tokenResult.AccessToken);

            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            // The entity is looked up by the same three key values that were sent, using a reader
            // built from this handler's system config and logger.
            var opResponse = new EmployeeEntitiesDataReader(SystemConfig, Logger)
                .GetSingleEmployeeEntity(
                    keyInput["Company_Code"].ToString(),
                    keyInput["Employee_Code"].ToString(),
                    keyInput["Entity_Code"].ToString()
                );

            var cacheChanges = GetCacheChanges(actionInstance, opResponse, "upsert");

            return QueuedActionHandlerOutcome.Successful(
                new { Company_Code = opResponse["Company_Code"], Employee_Code = opResponse["Employee_Code"], Entity_Code = opResponse["Entity_Code"] },
                cacheChanges);
        }
    }
}
