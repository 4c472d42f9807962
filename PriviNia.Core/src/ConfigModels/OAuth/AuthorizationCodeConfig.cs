/*
 * Holds the settings for an OAuth authorization-code flow: the URIs that start sign-in, authorize,
 * fetch tokens and refresh them, the partner's client credentials, and which OAuth version
 * applies. As the field descriptions specify, the URI strings carry ${...} placeholders for the
 * client id, secret, state, redirect URI, code or refresh token.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ConfigModels.OAuth
{
    public class AuthorizationCodeConfig : IAuthorizationCodeConfig
    {
        /// <summary>
        /// Placeholder spellings differ per URI: this one uses ${ClientId}, ${State} and
        /// ${RedirectUri}, while the token and refresh URIs use lower-camel ${clientId},
        /// ${clientSecret}, ${code}, ${redirectUri} and ${refreshToken}.
        /// </summary>
        [Title("Initiate URI")]
        [Description(
            "Initiate URI with possible URI replacements for ClientId ${ClientId}, State ${State}, and RedirectURI ${RedirectUri} if OAuth is using V2. Example : https://login.integration.example/oauth/authorize?response_type=code&client_id=${ClientId}&redirect_uri=${RedirectUri}&state=${State}")]
        public string OAuthInitiateUri { get; set; }

        [Title("Authorize URI")]
        [Description(
            "Required only if using V1. Example : https://login.integration.example/Connect/Begin")]
        public string OAuthAuthorizeUri { get; set; }

        [Title("Token Request URI")]
        [Description("Token Request URI with possible URI replacements for Code ${code}, ClientId ${clientId}, ClientSecret ${clientSecret}, RedirectURI ${redirectUri} " +
                     "Example : https://login.integration.example/oauth/token?grant_type=authorization_code&code=${code}&client_id=${clientId}&client_secret=${clientSecret}&redirect_uri=${redirectUri}")]
        public string TokenRequestUri { get; set; }

        [Title("Refresh URI")]
        [Description("Required only if using V2. URI to refresh the token at with possible URI replacements for RefreshToken ${refreshToken}, ClientSecret ${clientSecret}, and ClientId ${clientId}. " +
                     "Example : https://login.integration.example/oauth/token?grant_type=refresh_token&client_id=${clientId}&client_secret=${clientSecret}&refresh_token=${refreshToken}")]
        public string RefreshUri { get; set; }

        [Title("Client Id")]
        [Description("Client Id provided by the partner system.")]

        public string ClientId { get; set; }

        /// <summary>
        /// The only field here marked SensitiveData.
        /// </summary>
        [SensitiveData]
        [Title("Client Secret")]
        [Description("Client Secret provided by the partner system.")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Decides which URI fields apply: per the descriptions, the Authorize URI for V1 and the
        /// Refresh URI for V2.
        /// </summary>
        [Title("OAuth Version")]
        [Description("Select if the System uses V1 or V2 of OAuth.")]
        public OAuthVersion Version { get; set; }
    }
}
