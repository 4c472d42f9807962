/*
 * Pairs a system's OAuth grant type with its authorization-code settings, satisfying both OAuth
 * config interfaces.
 */
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ConfigModels.OAuth
{
    public class OAuthAuthorizationCodeSystemConfigBase : IOAuthAuthorizationCode, IOAuthGrantTypeConfig
    {
        public OAuthGrantType GrantType { get; set; }
        public AuthorizationCodeConfig AuthorizationCodeConfig { get; set; }
    }
}
