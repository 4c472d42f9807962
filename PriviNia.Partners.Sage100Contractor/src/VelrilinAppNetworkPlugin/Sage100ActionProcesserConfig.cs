/*
 * Settings for the action processor: the base URL of the Velrilin AppNetwork environment and a
 * subscriber account identifier, on top of the inherited upload settings.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Processors.Configurations;

namespace PriviNia.Partners.Sage100Contractor.VelrilinAppNetworkPlugin
{
    public class Sage100ActionProcesserConfig : ConnectorUploadConfiguration
    {
        [Title("Base Url of the Velrilin AppNetwork Environment")]
        public string BaseVelrilinUrl { get; set; }

        [Title("Subscriber Account Identifier")]
        public string AccountIdentifier { get; set; }
    }
}
