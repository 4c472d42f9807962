/*
 * Runs the universal file cache writer, whose only registered reader is FtpFileDataReader, fed the
 * FTP reader section of its config. It builds on the CacheWriterService base, unlike the
 * file-system writer.
 */
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using System.Threading;

namespace PriviNia.Partners.GenericConnector.CacheWriters
{
    [ServiceRunner(ServiceRunnerName, typeof(GenericConnectorCacheWriterConfig), typeof(GenericConnectorSystemConfig))]
    public class GenericConnectorCacheWriter : CacheWriterService<GenericConnectorCacheWriterConfig, GenericConnectorSystemConfig>
    {
        private const string ServiceRunnerName = "Universal File Cache Writer";

        public GenericConnectorCacheWriter(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            RegisterDataCacheHandler<FtpFileDataReader>(Config.FtpFileDataReaderConfig);
        }
    }
}
