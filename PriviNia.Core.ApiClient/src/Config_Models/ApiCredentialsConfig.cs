/*
 * Holds the user name, password and root URL used as API credentials, exposed through
 * IApiCredentials.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ApiClient;

namespace PriviNia.Core.ApiClient.Config_Models
{
    public class ApiCredentialsConfig : IApiCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string RootUrl { get; set; }

    }
}
