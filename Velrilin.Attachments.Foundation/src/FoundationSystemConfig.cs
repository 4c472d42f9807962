/*
 * System-level settings bound from job configuration; the startup class reads ConnectionString to
 * build the shared database client.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Foundation
{
    public class FoundationSystemConfig : SystemConfigBase, ISystemInterfaceConfig
    {
        [Title("Foundation DB connection string")]
        public string ConnectionString { get; set; }

        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }
}
