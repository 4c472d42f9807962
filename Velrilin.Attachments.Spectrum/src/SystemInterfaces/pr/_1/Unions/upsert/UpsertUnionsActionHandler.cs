/*
 * Handles a queued union upsert by posting the action's input JSON to the Spectrum unions REST
 * endpoint. The constructor resolves a UnionsApiClient and fixes its endpoint and parent JSON name
 * once, and every call of InternalHandleQueuedActionAsync reuses that setup. Each call gets an
 * access token for the input's Company_Code, posts the input, and returns either success with
 * cache changes for the company and union, or a failed outcome. On failure, GetFailedOutcome and
 * CreateErrorObject build the errors from the API response.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Unions;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions.upsert
{
    public class UpsertUnionsActionHandler : BaseUnionsActionHandler
    {
        private readonly UnionsApiClient _unionsApi;
        /// <summary>
        /// This is the property name looked up in a failed response body to find the API's own
        /// error list.
        /// </summary>
        private const string ERRORS_TOKEN = "errors";
        private const string ERROR_SOURCE = "Spectrum REST API";

        public UpsertUnionsActionHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IPrActionHandlerClient actionHandlerClient,
            IUnionDataReader unionsDataReader,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) :
            base (  logger, 
                    spectrumSystemConfig, 
                    actionHandlerClient, 
                    unionsDataReader, 
                    apiClientResolver, 
                    serviceConfig)
        {
            // The resolved client is cast with as, so a client of any other type becomes null
            // here. The endpoint is set to Upsert and the parent JSON name to "unions", and both
            // settings hold for the lifetime of this handler.
            _unionsApi = apiClientResolver.GetApiClientByName("PR_UNIONS_API ") as UnionsApiClient;
            _unionsApi.SetEndpoint(UnionsApiClient.ActionEnum.Upsert);
            _unionsApi.SetParentJsonName("unions");
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync (ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            // If getting the token fails, the handler returns before anything is posted.
            var tokenResponse = await GetAuthenticationToken(input["Company_Code"]?.ToString(), cancellationToken);
            if ((tokenResponse.GetErrorResult()) != null) { return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult()); }

            var apiResponse = await _unionsApi.PostAllAsync(JObject.FromObject(input), cancellationToken, tokenResponse.AccessToken);
            // Cache changes are computed before the response is checked, but they are only used in
            // the successful outcome. Company_Code and Union_Code must both be present in the
            // input here, because ToString is called on them without a null check.
            var cacheChanges = GetCacheChanges(input["Company_Code"].ToString(), input["Union_Code"].ToString());
            return apiResponse.IsSuccessful ? 
                        QueuedActionHandlerOutcome.Successful(new { outcome = true }, cacheChanges) :
                        this.GetFailedOutcome(apiResponse);
            
        }

        private QueuedActionHandlerOutcome GetFailedOutcome(ApiResponse<JToken> apiResponse)
        {
            // The base error response comes from the HTTP message, and its Errors list is then
            // replaced from the response body.
            var errorResponse = apiResponse.ResponseMessage.CreateErrorResponse();
            
            try
            {
                // JObject.FromObject throws when the body does not serialize to an object, for
                // example a JSON array. In that case the catch block wraps the raw response object
                // instead.
                var union = JObject.FromObject(apiResponse.ResponseObject);
                var errorsList = new List<global::Velrilin.Attachments.Spectrum.Api.V1.Models.Error>
                {
                    // If the body has an errors token, only that token becomes the details.
                    // Otherwise the whole body does, and either way the list holds exactly one
                    // Error.
                    union.SelectToken(ERRORS_TOKEN) != null ? CreateErrorObject(union.SelectToken(ERRORS_TOKEN)) : CreateErrorObject(union)
                };
                errorResponse.Errors = errorsList;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                var errors = new List<global::Velrilin.Attachments.Spectrum.Api.V1.Models.Error>
                {
                    CreateErrorObject(apiResponse.ResponseObject)
                };
                errorResponse.Errors = errors;
            }

            return QueuedActionHandlerOutcome.Failed(errorResponse);

        }

        /// <summary>
        /// Wraps any payload in an Error with a fixed text and a single source entry. The payload
        /// sits in Details under a property named errorObject.
        /// </summary>
        private static global::Velrilin.Attachments.Spectrum.Api.V1.Models.Error CreateErrorObject(object errorObject)
        {
            return new global::Velrilin.Attachments.Spectrum.Api.V1.Models.Error
            {
                Text = "Upsert PR Union API Error",
                Source = new List<string> { ERROR_SOURCE },
                Details = new { errorObject }
            };
        }

    }
}
