/*
 * Defines the general ledger cache writer settings for Sage 300. The constructor fills the Api
 * section with new fiscal controls and account prefix objects, so a newly built config starts with
 * all three sections set. The Title attributes label each section in the service configuration
 * schema.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    /// <summary>
    /// Sage 300 Cache Writer configuration.
    /// </summary>
    public class GlCacheWriterConfig : ConfigBase
    {
        public GlCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                FiscalControlsConfig = new FiscalControlsConfig(),
                AccountPrefixAConfig = new AccountPrefixAConfig(),
                AccountPrefixABConfig = new AccountPrefixABConfig()
            };
        }

        /// <summary>
        /// API module namespace configuration
        /// </summary>
        [Title("sage300/gl/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// Groups one settings object for each general ledger table under the sage300/gl/1 namespace.
    /// </summary>
    public class Api
    {
        [Title("Fiscal Controls")]
        public FiscalControlsConfig FiscalControlsConfig { get; set; }

        [Title("Account Prefix A")]
        public AccountPrefixAConfig AccountPrefixAConfig { get; set; }

        [Title("Account Prefix AB")]
        public AccountPrefixABConfig AccountPrefixABConfig { get; set; }
    }
}
