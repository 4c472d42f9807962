/*
 * Configuration for the universal file cache writer, which holds the FTP reader section. It also
 * defines the system config used by both cache writers and the FTP action processor, which adds
 * only system interface settings.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace PriviNia.Partners.GenericConnector.CacheWriters
{
    public class GenericConnectorCacheWriterConfig : CacheWriterConfig
    {
        public FtpFileDataReaderConfig FtpFileDataReaderConfig { get; set; }
    }

    public class GenericConnectorSystemConfig : SystemConfigBase, ISystemInterfaceConfig
    {
        [ServiceConfigSchema.Attributes.Title("System interface configuration")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }
}
