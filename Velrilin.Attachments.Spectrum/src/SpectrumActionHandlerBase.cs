/*
 * Provides the base for Spectrum queued action handlers. It wraps each subclass's work so that
 * exceptions become a Failed outcome, and it supplies bearer tokens per company code. Getting a
 * token can first rotate the client secret when it is near expiration. The new secret is written
 * into the shared SystemConfig for every company using that client id, then saved through either
 * the OAuth secret endpoint or the save-configuration endpoint. Only after that is the token API
 * called. SystemConfig is therefore mutable state shared by all actions this handler processes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Handlers;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum
{
    public abstract class SpectrumActionHandlerBase : IQueuedActionHandler
    {
        /// <summary>
        /// Used only when a rotated secret is saved through the save-configuration endpoint, to
        /// supply the organization and service ids.
        /// </summary>
        private readonly ServiceConfigurationBase _serviceConfig;

        protected ILogger Logger { get; }
        protected SpectrumSystemConfig SystemConfig { get; }
        protected IApiClient TokenApiClient { get; }
        protected IApiClient RotateSecretApiClient { get; }
        protected IApiClient SaveConfigurationApiClient { get; }
        protected OAuthClientSecretApiClient OAuthClientSecretApiClient { get; }
        
        /// <summary>
        /// The three named API clients and the OAuth client are resolved once here and reused for
        /// every action.
        /// </summary>
        protected SpectrumActionHandlerBase(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
        {
            Logger = logger;
            SystemConfig = spectrumSystemConfig;
            
            TokenApiClient = apiClientResolver.GetApiClientByName("TOKEN_API ");
            RotateSecretApiClient = apiClientResolver.GetApiClientByName("ROTATE_SECRET_API ");
            SaveConfigurationApiClient = apiClientResolver.GetApiClientByName("SAVE_CONFIGURATION_API ");
            OAuthClientSecretApiClient = apiClientResolver.GetOAuthClient();
            _serviceConfig = serviceConfig;
        }

        /// <summary>
        /// Builds a one-entry dictionary keyed by interface code, version and URL part. For
        /// example, Code "SPX", Version "v1" and UrlPart "jobs" give the key "SPX/v1/data/jobs".
        /// Its value is a JSON array holding a single {operation, data} object.
        /// </summary>
        protected static object GetCacheChanges(ActionInstance actionInstance, JToken changes, string operation)
        {
            var key = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            var cacheData = new Dictionary<string, object>();
            var cachePayload = new[]
            {
                new
                {
                    operation,
                    data = changes
                }
            };
            cacheData.Add(key, JArray.FromObject(cachePayload));

            return cacheData;
        }

        /// <summary>
        /// Any exception from the subclass is logged and turned into a Failed outcome with code
        /// "Unexpected Error". Its single error holds the full exception text, so callers receive
        /// an outcome rather than an exception.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                return await InternalHandleQueuedActionAsync(actionInstance, cancellationToken);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError> { new ActionError { Text = e.ToString() } }
                });
            }
        }

        /// <summary>
        /// Returns a model with a null AccessToken when the company has no bearer credentials or
        /// enhanced security is off, so callers can go on without a token. Otherwise it may rotate
        /// the secret and then requests a token. Rotation and token failures come back as error
        /// results, while failures to save a rotated secret throw.
        /// </summary>
        private async Task<TokenApiResponseModel> GetAuthenticationTokenObject(string companyCode, CancellationToken cancellationToken)
        {
            var apiCredentials = SystemConfig.SpectrumCompanyConfigs
                .First(c => c.CompanyCode == companyCode)?
                .ApiBearerCredentials;

            if (apiCredentials == null || !apiCredentials.UseEnhancedSecurity)
                return new TokenApiResponseModel { AccessToken = null };

            // Secrets rotation
            var daysToExpire = ((apiCredentials.SecretExpirationDate ?? new DateTime(1900, 1, 1)) - DateTime.Now).Days;
            Logger.Info($"Days to expire: {daysToExpire}");

            // A missing expiration date counts as 1900-01-01, which gives a large negative day
            // count, so rotation runs. Days is truncated: with NumberDaysToRotateBeforeExpires =
            // 7, expiry in 7.9 days gives 7 and rotates, while expiry in 10 days does not.
            if (daysToExpire <= apiCredentials.NumberDaysToRotateBeforeExpires)
            {
                Logger.Info("Rotating secret...");

                // The whole credential object is posted, so the rotation endpoint receives the
                // current client id and secret.
                var rotateSecretResponse = await RotateSecretApiClient.PostAllAsync(JToken.FromObject(apiCredentials), cancellationToken);
                if (rotateSecretResponse.IsUnsuccessful)
                {
                    var tokenApiResponse = new TokenApiResponseModel();
                    tokenApiResponse.SetErrorResult(
                        "An error occurred while rotating the secret. Please verify client ID/secret.");
                    
                    Logger.Info($"Error rotating secret {await rotateSecretResponse.ResponseMessage.Content.ReadAsStringAsync()}");
                    
                    return tokenApiResponse;
                }

                Logger.Info("Secret rotated");
                
                // The rotation response holds a JSON string, parsed here for client_secret and
                // estimated_expiration.
                var jsonObject = JObject.Parse(rotateSecretResponse.ResponseObject.Value<string>());
                // update in-memory configuration
                foreach (var config in SystemConfig.SpectrumCompanyConfigs)
                {
                    // Matching by client id rather than company code updates every company sharing
                    // this client, including the one being served. Because apiCredentials is that
                    // company's own object, the token request below posts the new secret.
                    if (config.ApiBearerCredentials?.ClientId == apiCredentials.ClientId)
                    {
                        config.ApiBearerCredentials.ClientSecret = jsonObject["client_secret"].ToString();
                        config.ApiBearerCredentials.SecretExpirationDate = DateTime.Parse(jsonObject["estimated_expiration"].ToString());
                    }
                }

                // persist the updated configuration
                if (SystemConfig.IsConnection)
                {
                    var body = new
                    {
                        Value = jsonObject["client_secret"].ToString(),
                        SecretExpirationDate = DateTimeOffset.Parse(jsonObject["estimated_expiration"].ToString())
                    };
                    // For a connection config, the new secret and expiration are sent to the OAuth
                    // secret endpoint keyed by OAuthClientId.
                    var saveSecretResponse = await OAuthClientSecretApiClient.PutSecret(SystemConfig.OAuthClientId.Value, JObject.FromObject(body), cancellationToken);
                    
                    if (saveSecretResponse.IsUnsuccessful)
                        throw new Exception($"An error occurred while saving new secret to the configuration. {JObject.FromObject(saveSecretResponse)}");
                }
                else // save through the base connection settings endpoint
                {
                    // Otherwise the entire updated SystemConfig is posted, so the rotated secret
                    // of every company sharing the client is saved in one call.
                    var saveParameters = new
                    {
                        Data = SystemConfig,
                        OrganizationId = _serviceConfig.GetOrganizationId().ToString(),
                        ServiceId = _serviceConfig.Service.SystemId.ToString()
                    };
                    var saveSecretResponse = await SaveConfigurationApiClient.PostAllAsync(JObject.FromObject(saveParameters), cancellationToken);

                    if (saveSecretResponse.IsUnsuccessful)
                        throw new Exception($"An error occurred while saving new secret to the configuration. {JObject.FromObject(saveSecretResponse)}");
                }
            }

            // Runs whether or not rotation happened, always with the credentials as they stand in
            // memory.
            var apiResponse = await TokenApiClient.PostAllAsync(JToken.FromObject(apiCredentials), cancellationToken);
            if (apiResponse.IsUnsuccessful)
            {
                var tokenApiResponse = new TokenApiResponseModel();
                // A 415 status is reported with a message saying Enhanced Security is disabled,
                // while any other failure points to the client id and secret.
                if (apiResponse.ResponseMessage.StatusCode == System.Net.HttpStatusCode.UnsupportedMediaType)
                {
                    tokenApiResponse.SetErrorResult("Error on getting Spectrum API token. Spectrum Enhanced Security is disabled. " +
                                                    "Please verify the integration configuration and try again.");
                }
                else
                {
                    tokenApiResponse.SetErrorResult("Error on getting Spectrum API token. Please verify client ID/secret.");
                }
                
                return tokenApiResponse;
            }

            // A successful response's JSON text is deserialized into the token model.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TokenApiResponseModel>(apiResponse.ResponseObject.ToString());
        }

        protected async Task<TokenApiResponseModel> GetAuthenticationToken(string companyCode, CancellationToken cancellationToken)
        {
            return await GetAuthenticationTokenObject(companyCode, cancellationToken);
        }
        
        /// <summary>
        /// Each handler implements its action's work here. Exceptions may propagate, because
        /// HandleQueuedActionAsync converts them into a Failed outcome.
        /// </summary>
        protected abstract Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);
    }
}
