/*
 * Turns a connection definition into a serialized Spectrum system configuration. ToSystemConfig
 * parses the current system configuration JSON, then branches on the connection key. Each branch
 * overwrites the root URL and replaces the whole company list with one entry per listed company.
 * Each entry gets the connection's shared connection string and authorization id. The updated
 * object is then serialized back to JSON.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.Connections
{
    public class ConnectionMapper : IConnectionMapper
    {
        public string ToSystemConfig(string connectionDefinitionKey, string connectionConfiguration, string currentSystemConfiguration)
        {
            // Options carrying CustomDateTimeConverter are used for the first parse attempt only.
            var options = new JsonSerializerOptions();
            options.Converters.Add(new CustomDateTimeConverter());
            SpectrumSystemConfig? deserializedSystemConfig = null;
            try
            {
                deserializedSystemConfig = JsonSerializer.Deserialize<SpectrumSystemConfig>(currentSystemConfiguration, options);
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException)
            {
                // The retry uses default options; if it also fails, its exception reaches the
                // caller.
                deserializedSystemConfig = JsonSerializer.Deserialize<SpectrumSystemConfig>(currentSystemConfiguration);
            }
            // The JSON text null deserializes to null rather than throwing, so it is rejected
            // here.
            if (deserializedSystemConfig == null)
            {
                throw new Exception("Invalid current system configuration");
            }
            switch (connectionDefinitionKey)
            {
                case "basicAuthentication":
                    var basicAuth = JsonSerializer.Deserialize<BasicAuthentication>(connectionConfiguration);
                    if (basicAuth == null) throw new Exception("Invalid connection configuration");

                    deserializedSystemConfig.ApiRootUrl = basicAuth.ApiRootUrl;
                    deserializedSystemConfig.IsConnection = true;
                    // The previous company list is discarded, along with any MinimumJobId and
                    // credentials it held. Basic entries get an empty credentials object with
                    // enhanced security off, so ClientId and ClientSecret are null.
                    deserializedSystemConfig.SpectrumCompanyConfigs = basicAuth.CompanyConfigurations.Select(c => new SpectrumCompanyConfig
                    {
                        CompanyCode = c.CompanyCode,
                        ConnectionString = basicAuth.ConnectionString,
                        AuthorizationId = basicAuth.AuthorizationId,
                        MinimumJobId = 0,
                        ApiBearerCredentials = new SpectrumBearerCredentials
                        {
                            UseEnhancedSecurity = false
                        }
                    }).ToList();
                    break;
                case "enhancedAuthentication":
                    // ClientAuthentication and any other enums are read from their string names.
                    var oAuth2ClientCredentials = JsonSerializer.Deserialize<EnhancedAuthentication>(connectionConfiguration, new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } });
                    if (oAuth2ClientCredentials == null) throw new Exception("Invalid connection configuration");

                    deserializedSystemConfig.ApiRootUrl = oAuth2ClientCredentials.ApiRootUrl;
                    deserializedSystemConfig.IsConnection = true;
                    // Only the enhanced branch sets OAuthClientId; the basic branch keeps whatever
                    // value was already stored.
                    deserializedSystemConfig.OAuthClientId = oAuth2ClientCredentials.OAuthClientId;
                    // Every company gets the same client id, secret and expiration, and
                    // NumberDaysToRotateBeforeExpires is fixed at 32.
                    deserializedSystemConfig.SpectrumCompanyConfigs = oAuth2ClientCredentials.CompanyConfigurations.Select(c => new SpectrumCompanyConfig
                    {
                        CompanyCode = c.CompanyCode,
                        ConnectionString = oAuth2ClientCredentials.ConnectionString,
                        AuthorizationId = oAuth2ClientCredentials.AuthorizationId,
                        MinimumJobId = 0,
                        ApiBearerCredentials = new SpectrumBearerCredentials
                        {
                            ClientId = oAuth2ClientCredentials.ClientId,
                            ClientSecret = oAuth2ClientCredentials.ClientSecret,
                            UseEnhancedSecurity = true,
                            SecretExpirationDate = oAuth2ClientCredentials.ClientSecretExpiration,
                            NumberDaysToRotateBeforeExpires = 32
                        }
                    }).ToList();

                    break;
                default:
                    // Unknown keys are rejected only after the current configuration has already
                    // been parsed.
                    throw new Exception("Invalid connection definition key");

            }
            // Serialization uses default options, so the custom date converter does not shape the
            // output.
            var result = JsonSerializer.Serialize(deserializedSystemConfig);
            if (result == null)
            {
                throw new Exception("Failed to serialize system configuration");
            }
            return result;
        }
    }
}
