/*
 * Checks OAuth configuration objects before use. Each IsConfigValid overload returns false for a
 * null config, or for any required value that is null, empty or whitespace, and true otherwise.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.OAuth;

namespace PriviNia.Core.Extensions
{
    public static class OAuthExtensions
    {
        public static bool IsConfigValid(this IAuthorizationCodeConfig authorizationCodeConfig)
        {
            // Authorization-code configs need a client id, a secret, an initiate URI and a token
            // request URI, plus one version-specific URI: RefreshUri for V2 or OAuthAuthorizeUri
            // for V1. Any other Version value fails.
            return
                   authorizationCodeConfig != null
                   && (!string.IsNullOrWhiteSpace(authorizationCodeConfig.ClientId)
                       && !string.IsNullOrWhiteSpace(authorizationCodeConfig.ClientSecret)
                       && !string.IsNullOrWhiteSpace(authorizationCodeConfig.OAuthInitiateUri)
                       && (
                            (authorizationCodeConfig.Version == OAuthVersion.V2 && !string.IsNullOrWhiteSpace(authorizationCodeConfig.RefreshUri))
                            || (authorizationCodeConfig.Version == OAuthVersion.V1 && !string.IsNullOrWhiteSpace(authorizationCodeConfig.OAuthAuthorizeUri)))
                       && !string.IsNullOrWhiteSpace(authorizationCodeConfig.TokenRequestUri));
        }

        public static bool IsConfigValid(this IClientCredentialsConfig clientCredentialsConfig)
        {
            // Client-credentials configs need only a client id, a secret and a token request URI.
            return
                   clientCredentialsConfig != null
                   && !string.IsNullOrWhiteSpace(clientCredentialsConfig.ClientId)
                   && !string.IsNullOrWhiteSpace(clientCredentialsConfig.ClientSecret)
                   && !string.IsNullOrWhiteSpace(clientCredentialsConfig.TokenRequestUri);
        }
    }
}
