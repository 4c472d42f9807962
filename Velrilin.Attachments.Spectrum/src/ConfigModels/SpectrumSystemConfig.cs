/*
 * Top-level Spectrum system configuration: the API root URL, the list of company configurations
 * and the shared system interface settings, plus values set when the configuration is built from a
 * connection. The extension method picks one company's entry by exact, case-sensitive code match.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.ConfigModels
{
    public class SpectrumSystemConfig : SystemConfigBase, ISystemInterfaceConfig
    {

        [Title("Api Root Url")]
        [Description("Root URL for the Spectrum Site with port included. Ex: https://myserver.com:8482")]
        public string ApiRootUrl { get; set; } = null!;

        [Title("Company Configurations")]
        public List<SpectrumCompanyConfig> SpectrumCompanyConfigs { get; set; } = null!;

        [Title("System Interface Configuration")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; } = null!;
        /// <summary>
        /// ConnectionMapper sets this to true for either connection kind.
        /// </summary>
        public bool IsConnection { get; set; }
        public Guid? OAuthClientId { get; set; }
    }

    public static class SpectrumSystemConfigExtensions
    {
        /// <summary>
        /// Returns null when systemConfig is null or no code matches, and the first entry when
        /// codes repeat. A null SpectrumCompanyConfigs list still throws, because ?. only guards
        /// systemConfig.
        /// </summary>
        public static SpectrumCompanyConfig? GetCompanyConfig(this SpectrumSystemConfig systemConfig, string company)
        {
            return systemConfig?.SpectrumCompanyConfigs.FirstOrDefault(c => c.CompanyCode == company);
        }
    }
}
