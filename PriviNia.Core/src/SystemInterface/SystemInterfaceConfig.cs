/*
 * Holds the base URL and API key for reaching the Velrilin environment; the key is marked as
 * sensitive data.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.SystemInterface
{
    public class SystemInterfaceConfig
    {
        [Title("Base Url of the Velrilin AppNetwork Environment")]
        public string BaseVelrilinUrl { get; set; }

        [SensitiveData]
        [Title("Partner Api Key")]
        public string ApiKey { get; set; }
    }
}
