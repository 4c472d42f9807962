/*
 * Registers the two queued action handlers for dm/2 attachments, each under its own action path
 * and each gated by its own flag in ActionProcessorConfig.
 */
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.dm.v2
{
    
    [ServiceRunner("vista/dm/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiService<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/dm/2 Action Processor";
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // If Config, ApiConfig or the section is missing, the flag falls back to false, so the
            // handler is still registered but does not process queued events.
            RegisterHandlerForDataObjectAction<dm.v2.attachments.add.Handler>("vista/dm/2/attachments/add", new QueuedActionHandlerConfig() {ProcessQueuedEvent = Config?.ApiConfig?.attachments?.Enable_add ?? false});
            // The cache_file handler reads its flag from the attachment_files section, whose
            // property is also named Enable_add.
            RegisterHandlerForDataObjectAction<dm.v2.attachment_files.cache_file.CacheFileActionHandler>("vista/dm/2/attachment_files/cache_file", new QueuedActionHandlerConfig() {ProcessQueuedEvent = Config?.ApiConfig?.attachment_files?.Enable_add ?? false});
        }
    }
}
