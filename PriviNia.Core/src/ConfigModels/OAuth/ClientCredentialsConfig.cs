/*
 * Settings for an OAuth client-credentials grant: a token URL with ${clientId} and ${clientSecret}
 * placeholders, plus the customer-supplied id and secret.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using SqlGenerator;

namespace PriviNia.Core.ConfigModels.OAuth
{
    public class ClientCredentialsConfig : IClientCredentialsConfig
    {
        [Title("Token Request URL")]
        [Description("URL with places for replacement of ClientId ${clientId} and ClientSecret ${clientSecret}. " +
                     "Example : https://integration.example/api/token?GrantType=client_credentials&ClientId=${clientId}&ClientSecret=${clientSecret}")]
        public string TokenRequestUri { get; set; }

        [Title("Client Id")]
        [Description("Client Id provided by the customer.")]
        public string ClientId { get; set; }

        /// <summary>
        /// The only field here marked SensitiveData.
        /// </summary>
        [SensitiveData]
        [Title("Client Secret")]
        [Description("Client Secret provided by the customer.")]
        public string ClientSecret { get; set; }
    }
}
