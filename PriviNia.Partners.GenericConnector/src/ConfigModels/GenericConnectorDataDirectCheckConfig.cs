/*
 * Settings for a check that signs in to the Universal API with the partner's username and
 * password, then runs one named action of the integration given by its numeric Id. The base URL,
 * credentials, integration Id and action name are all needed together for the check.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class GenericConnectorDataDirectCheckConfig : ConfigBase
    {
        [Description("UniversalAPI Base URL eg. https://api.universal.example/")]
        public string UniversalApiUrlBase { get; set; }

        [Description("Username the partner uses to access the Universal API")]
        public string Username { get; set; }

        [Description("Password the partner uses to access the Universal API")]
        public string Password { get; set; }

        [Description("Id of the Integration as found in admin portal -> Maintain -> Integrations (look at URL)")]
        public int DataDirectIntegrationId { get; set; }

        [Description("Name of the action that should be executed for the test.  It must require no parameters.")]
        public string ActionName { get; set; }
    }
}
