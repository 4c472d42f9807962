/*
 * Action processor service for vista/ud/2 that maps queued ud_table_data actions to handlers. Its
 * constructor registers two action names. Each name is gated by its own flag from
 * ActionProcessorConfig, read through Config, so either action can be switched on without the
 * other.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ud.v2.ud_table_data.refresh_cache;

namespace Velrilin.Attachments.Vista.ud.v2
{
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/ud/2 Action Processor";

        public ActionProcessor(IServiceJobContext jobContext, System.Threading.CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // user defined tables
            {
                // refresh_cache
                var actionName = $"vista/ud/2/ud_table_data/refresh_cache";
                // refresh_cache goes straight to Handler; a null ApiConfig or ud_table_data
                // section leaves ProcessQueuedEvent false.
                RegisterHandlerForDataObjectAction<Handler>(actionName, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.ud_table_data?.Enable_refresh_cache ?? false });

                // refresh_many.
                actionName = $"vista/ud/2/ud_table_data/refresh_many";
                // refresh_many reuses the same Handler, wrapped in ManyActionHandler, and is
                // enabled separately by Enable_refresh_many.
                RegisterHandlerForDataObjectAction<ManyActionHandler<Handler>>(actionName, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.ud_table_data?.Enable_refresh_many ?? false });
            }
        }
    }
}
