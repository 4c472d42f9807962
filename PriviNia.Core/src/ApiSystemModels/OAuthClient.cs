/*
 * Stores the OAuth client settings for one connector's connection definition. These are the client
 * credentials, endpoint URLs, scope and prompt, and how the client authenticates, which is
 * persisted by name in a text column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public enum ClientAuthentication
    {
        Unknown,
        BasicAuthHeader,
        ClientCredentialsInBody
    }

    public class OAuthClient
    {
        public Guid Id { get; set; }
        public Guid ConnectorId { get; set; }
        public string ConnectionDefinitionKey { get; set; }
        public string Name { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string AuthorizationUrl { get; set; }
        public string TokenUrl { get; set; }
        public string RefreshUrl { get; set; }
        public string Scope { get; set; }
        public string Prompt { get; set; }

        [Column("ClientAuthentication")]
        public string ClientAuthenticationString
        {
            get => ClientAuthentication.ToString();
            // Enum.Parse is case-sensitive and throws on null or unknown text, so the stored value
            // must exactly match a member name.
            set => ClientAuthentication = (ClientAuthentication)Enum.Parse(typeof(ClientAuthentication), value);
        }

        public DateTimeOffset? ClientSecretExpiration { get; set; }

        /// <summary>
        /// Defaults to BasicAuthHeader until a loaded value is assigned through
        /// ClientAuthenticationString.
        /// </summary>
        [NotMapped]
        public ClientAuthentication ClientAuthentication { get; set; } = ClientAuthentication.BasicAuthHeader;
    }
}
