/*
 * Defines the enhanced connection shape, which uses OAuth2 client credentials. The base class
 * carries the OAuth client and token settings. The subclass adds the authorization id, connection
 * string and company list. ApiRootUrl is not read from JSON but derived from TokenUrl.
 */
using PriviNia.Core.ConfigModels.Connections;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.Connections
{
    public class EnhancedAuthentication : OAuth2ClientCredentialsBase
    {
        /// <summary>
        /// Keeps only the scheme, host and port, and always writes the port even when it is the
        /// scheme default. For example, an https token URL with no explicit port yields a root
        /// ending in port 443. An empty or non-absolute TokenUrl yields an empty string.
        /// </summary>
        public string ApiRootUrl
        {
            get
            {
                if (string.IsNullOrEmpty(TokenUrl))
                    return string.Empty;
                if (Uri.TryCreate(TokenUrl, UriKind.Absolute, out var uri))
                    return $"{uri.Scheme}://{uri.Host}:{uri.Port}";
                else
                    return string.Empty;
            }
        }

        [JsonPropertyName("authorizationId")]
        public string AuthorizationId { get; set; } = null!;

        [JsonPropertyName("connectionString")]
        public string ConnectionString { get; set; } = null!;

        [JsonPropertyName("companyConfigurations")]
        public List<CompanyConfiguration> CompanyConfigurations { get; set; } = new();
    }

    public class OAuth2ClientCredentialsBase
    {
        [JsonPropertyName("oAuthClientId")]
        public Guid OAuthClientId { get; set; }

        [JsonPropertyName("tokenUrl")]
        public string TokenUrl { get; set; } = string.Empty;

        [JsonPropertyName("clientId")]
        public string ClientId { get; set; } = string.Empty;

        [JsonPropertyName("clientSecret")]
        public string ClientSecret { get; set; } = string.Empty;

        [JsonPropertyName("scope")]
        public string Scope { get; set; } = string.Empty;

        [JsonPropertyName("clientSecretExpiration")]
        public DateTime? ClientSecretExpiration { get; set; }

        /// <summary>
        /// Defaults to ClientCredentialsInBody when the JSON omits the field.
        /// </summary>
        [JsonPropertyName("clientAuthentication")]
        public ClientAuthentication ClientAuthentication { get; set; } = ClientAuthentication.ClientCredentialsInBody;
    }
}
