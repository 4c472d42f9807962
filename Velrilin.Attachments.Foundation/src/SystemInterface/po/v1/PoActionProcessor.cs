/*
 * Service that registers one handler for pending-PO add actions on the PoConstants.PoPendingAdd
 * route. That handler processes queued events only when the matching config flag is set.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Threading;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1
{
    // use attribites to register the plugin
    [ServiceRunner("foundation/po/1 Action Processor", typeof(PoActionProcessorConfig), typeof(FoundationSystemConfig))]
    public class PoActionProcessor : QueuedActionHandlerApiServiceV2<PoActionProcessorConfig, FoundationSystemConfig>
    {
        public PoActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // foundation/po/1 - v1 url
            var url = PoConstants.PoPendingAdd;

            // A null at any step of the config chain yields false, so ProcessQueuedEvent stays off
            // unless Enable_Add_PendingPo is explicitly true.
            var config = new QueuedActionHandlerConfig
                {ProcessQueuedEvent = Config?.ActionsServiceConfig?.PendingPo?.Enable_Add_PendingPo ?? false};
            
            RegisterHandlerForDataObjectAction<pending_pos.PendingActionHandler>(url, config);
        }
    }
}
