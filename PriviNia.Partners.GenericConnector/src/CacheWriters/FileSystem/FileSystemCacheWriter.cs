/*
 * Runs the file-system cache writer: the service runner builds it with
 * FileSystemCacheWriterConfig, and it registers one FileSystemDataReader over the
 * FileDiscoveryConfiguration section, so the base writer has exactly one reader to call.
 */
using GnetLogger;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Threading;

namespace PriviNia.Partners.GenericConnector.CacheWriters.FileSystem
{
    [ServiceRunner(ServiceRunnerName, typeof(FileSystemCacheWriterConfig), typeof(GenericConnectorSystemConfig))]
    public class FileSystemCacheWriter : CacheWriterServiceV2<FileSystemCacheWriterConfig, GenericConnectorSystemConfig>
    {
        private const string ServiceRunnerName = "File System Cache Writer";

        public FileSystemCacheWriter(IServiceJobContext jobContext, ILogger logger, CancellationToken cancellationToken) : base(jobContext, cancellationToken, logger)
        {
            RegisterDataCacheHandler<FileSystemDataReader>(Config.FileDiscoveryConfiguration);
        }
    }
}
