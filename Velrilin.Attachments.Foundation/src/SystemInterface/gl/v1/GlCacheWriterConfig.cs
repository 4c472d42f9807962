/*
 * Shapes the cache writer configuration as a nested tree: GlCacheWriterConfig, then
 * CacheWriterServiceConfig, then Accounts. GlCacheWriter reads Accounts.Enable to decide whether
 * account data is uploaded, and treats any absent level as false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.gl.v1
{
    public class GlCacheWriterConfig :
        ConfigBase
    {
        public CacheWriterServiceConfig CacheWriterServiceConfig { get; set; }
    }

    public class CacheWriterServiceConfig
    {
        public Accounts Accounts { get; set; }
    }

    public class Accounts
    {
        [Description(GlConstants.AccountDataObjectDescription)]
        public bool Enable { get; set; }
    }
}
