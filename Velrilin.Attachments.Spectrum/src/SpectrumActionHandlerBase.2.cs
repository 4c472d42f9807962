/*
 * Base for queued Spectrum actions: subclasses implement InternalHandleQueuedActionAsync, and
 * HandleQueuedActionAsync turns any exception from it into a failed outcome. Three API clients are
 * resolved by name at construction, and the token path uses them. With enhanced security, a token
 * request may first rotate the client secret. The rotation writes the new secret and expiry into
 * every company config that shares the client id, then saves the whole system config before the
 * token is requested.
 */
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum
{
    public abstract class SpectrumActionHandlerBase : IQueuedActionHandler {
        protected ILogger Logger { get; }
        protected SpectrumSystemConfig SystemConfig { get; }
        protected IApiClient TokenApiClient { get; }
        protected IApiClient RotateSecretApiClient { get; }
        protected IApiClient SaveConfigurationApiClient { get; }
        /// <summary>
        /// Supplies the organization and system ids that are sent along with the saved
        /// configuration.
        /// </summary>
        private readonly ServiceConfigurationBase _serviceConfig;

        protected SpectrumActionHandlerBase(ILogger logger, SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
        {
            Logger = logger;
            SystemConfig = spectrumSystemConfig;
            TokenApiClient = apiClientResolver.GetApiClientByName("TOKEN_API ");
            RotateSecretApiClient = apiClientResolver.GetApiClientByName("ROTATE_SECRET_API ");
            SaveConfigurationApiClient = apiClientResolver.GetApiClientByName("SAVE_CONFIGURATION_API ");
            _serviceConfig = serviceConfig;
        }

        /// <summary>
        /// Builds a one-entry map keyed "code/version/data/urlPart" whose value is an array with a
        /// single {operation, data} item, e.g. "SPX/1/data/jobs" -&gt; [{ "operation": "update",
        /// "data": ... }].
        /// </summary>
        protected static dynamic GetCacheChanges(ActionInstance actionInstance, JToken changes, string operation)
        {
            var key = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/" +
                      $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/" +
                      $"data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            var changeList = new Dictionary<string, dynamic>();
            var value = new[] { new { operation, data = changes } };
            changeList.Add(key, JArray.FromObject(value));

            // Returned as dynamic; the object is a Dictionary<string, dynamic> holding exactly one
            // entry.
            return changeList;
        }

        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                // Awaited inside the try so that exceptions from the asynchronous work are caught,
                // not only those raised while starting it.
                return await InternalHandleQueuedActionAsync(actionInstance, cancellationToken);
            }
            catch (Exception ex)
            {
                // Every exception is reported as a failed outcome carrying the full exception text
                // rather than being rethrown. This includes OperationCanceledException from the
                // token.
                Logger.Error(ex.Message, ex);

                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                        { new ActionError() { Text = ex.ToString()}}
                });
            }
        }
        protected abstract Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken);

        private async Task<TokenApiResponseModel> GetAuthenticationTokenObject(string companyCode,
            CancellationToken cancellationToken)
        {
            // First throws when no company config has this code; when several share it, the first
            // is used.
            var config = SystemConfig.SpectrumCompanyConfigs.First(c => c.CompanyCode == companyCode);
            var apiCredentials = config?.ApiBearerCredentials;
            // Without enhanced security, the method returns this model with a null AccessToken and
            // no error set.
            var returnResult = new TokenApiResponseModel { AccessToken = null };

            if (apiCredentials is { UseEnhancedSecurity: true })
            {
                // A missing expiration date falls back to 1900, which makes the day count negative
                // and forces a rotation.
                var secretExpirationDate = apiCredentials.SecretExpirationDate ?? new DateTime(1900, 1, 1);
                // TimeSpan.Days truncates toward zero. For example, an expiry 5 days 20 hours away
                // gives 5, and with NumberDaysToRotateBeforeExpires = 7 the secret is rotated.
                var daysUntilExpired = (secretExpirationDate - DateTime.Now).Days;
                if (daysUntilExpired <= apiCredentials.NumberDaysToRotateBeforeExpires)
                {
                    var rotateSecretResult = await RotateSecretApiClient.PostAllAsync(JToken.FromObject(apiCredentials), cancellationToken);
                    if (rotateSecretResult.IsUnsuccessful)
                    {
                        returnResult.SetErrorResult("An error occurred while rotating the secret. Please verify client ID/secret.");
                        return returnResult;
                    }

                    // The rotate response holds a JSON string, which is parsed here to read
                    // client_secret and estimated_expiration.
                    var updSecretResults = JObject.Parse(rotateSecretResult.ResponseObject.Value<string>());
                    // Every config sharing this client id is updated in memory, so later token
                    // requests in this process use the new secret.
                    foreach(var item in SystemConfig.SpectrumCompanyConfigs)
                    {
                        if (item.ApiBearerCredentials != null && item.ApiBearerCredentials.ClientId == apiCredentials.ClientId)
                        {
                            item.ApiBearerCredentials.ClientSecret = updSecretResults["client_secret"].ToString();
                            item.ApiBearerCredentials.SecretExpirationDate =
                                DateTime.Parse(updSecretResults["estimated_expiration"].ToString());
                        }
                    }

                    // The full SystemConfig, now holding the updated secret, is saved together
                    // with the organization and system ids.
                    var config_data = new { config = SystemConfig, 
                        org_id = _serviceConfig.GetOrganizationId().ToString(), 
                        sys_id = _serviceConfig.Service.SystemId.ToString()
                    };
                    var saveObjectResult = await SaveConfigurationApiClient.PostAllAsync(JObject.FromObject(config_data), cancellationToken);
                    if (saveObjectResult.IsUnsuccessful)
                    {
                        // Unlike the other failures, this throws instead of returning an error
                        // result. By this point the rotated secret is already applied in memory.
                        throw new Exception($"An error occurred while saving new secret to the configuration. {JObject.FromObject(saveObjectResult)}");
                    }
                }

                // apiCredentials is the same object the loop above updated, so after a rotation
                // the new secret is posted here.
                var result = await TokenApiClient.PostAllAsync(JToken.FromObject(apiCredentials), cancellationToken);
                if (result.IsUnsuccessful)
                {
                    // HTTP 415 is reported as enhanced security being disabled on the Spectrum
                    // side; any other failure points to the client id or secret.
                    if (result.ResponseMessage.StatusCode == HttpStatusCode.UnsupportedMediaType)
                    {
                        returnResult.SetErrorResult(
                            "Error on getting Spectrum API token. Spectrum Enhanced Security is disabled. Please verify the integration configuration and try again.");
                        return returnResult;
                    }

                    returnResult.SetErrorResult("Error on getting Spectrum API token. Please verify client ID/secret.");
                    return returnResult;
                }

                return Newtonsoft.Json.JsonConvert.DeserializeObject<TokenApiResponseModel>(result.ResponseObject.ToString());
            }
            
            return returnResult;
        }

        /// <summary>
        /// Exposes the private token lookup to subclasses without changing its result.
        /// </summary>
        protected async Task<TokenApiResponseModel> GetAuthenticationToken(string companyCode,
            CancellationToken cancellationToken)
        {
            return await GetAuthenticationTokenObject(companyCode, cancellationToken);
        }
    }
}
