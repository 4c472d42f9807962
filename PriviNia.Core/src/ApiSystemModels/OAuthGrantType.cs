/*
 * OAuth grant kinds, where the zero value default_from_json sits beside three named grants.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public enum OAuthGrantType
    {
        default_from_json = 0,
        client_credentials = 1,
        authorization_code = 2,
        refresh_token = 3
    }
}
