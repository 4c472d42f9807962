using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    /// <summary>
    /// Connection settings for the Velrilin AppNetwork environment.
    /// </summary>
    public class AppNetworkConfiguration
    {
        [Title("Base Url of the Velrilin AppNetwork Environment")]
        public string BaseVelrilinUrl { get; set; }

        [Title("Partner Api Key")]
        public string ApiKey { get; set; }
    }
}
