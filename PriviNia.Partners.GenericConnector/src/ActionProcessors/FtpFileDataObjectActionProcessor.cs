/*
 * Registers one data-object action on a queued action service: the write_to_ftp action on the
 * universal_file files object is handed to WriteToFtpActionHandler along with FtpFileActionConfig.
 * The config types below carry that handler's queue settings and an FTP connection section of the
 * same type the FTP cache-writer reader uses.
 */
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.ActionProcessors.Ftp;
using PriviNia.Partners.GenericConnector.CacheWriters;
using System;
using System.Threading;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace PriviNia.Partners.GenericConnector.ActionProcessors
{
    [ServiceRunner("universal_file/app/1/files Action Processor", typeof(FtpActionProcessorConfig), typeof(GenericConnectorSystemConfig))]
    public class FtpActionProcessor : QueuedActionHandlerApiServiceV2<FtpActionProcessorConfig, GenericConnectorSystemConfig>
    {
        public const string ServiceName = "universal_file/app/1/files Action Processor";

        public FtpActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // Config comes from the base class, so this registration must stay after the base
            // constructor; the handler receives only the FtpFileActionConfig section.
            RegisterHandlerForDataObjectAction<WriteToFtpActionHandler>("universal_file/app/1/files/write_to_ftp", Config.FtpFileActionConfig);
        }
    }

    public class FtpActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [ServiceConfigSchema.Attributes.Title("FTP Actions -- universal_file/app/1/files/write_to_ftp")]
        public FtpFileActionConfig FtpFileActionConfig { get; set; }

    }

    public class FtpFileActionConfig : QueuedActionHandlerConfig
    {
        public PriviNia.Partners.GenericConnector.CacheWriters.DataReaders.FtpConnectionConfig FtpConnectionConfig { get; set; }
    }
}
