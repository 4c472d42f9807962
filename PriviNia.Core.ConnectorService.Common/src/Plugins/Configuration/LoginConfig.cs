using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.Plugins.Configuration
{
    /// <summary>
    /// One login of the connector: an add element of the config file's priviNia/logins section, or
    /// the embedded credentials of CredentialManagement.
    /// </summary>
    public class LoginConfig : IApiCredentials
    {
        public string Name { get; set; }
        public string OrganizationName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string RootUrl { get; set; }
    }
}
