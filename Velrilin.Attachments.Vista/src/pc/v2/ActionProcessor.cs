/*
 * Registers the vista/pc/2 queued-action processor with the service runner. It binds the processor
 * to ActionProcessorConfig and the shared Viewpoint system config, and adds no logic beyond
 * passing its constructor arguments to the base.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pc.v2 {

    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig))]
    public class ActionProcessor : PriviNia.Core.SystemInterface.QueuedActionHandlerApiServiceV2<ActionProcessorConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig> {
        /// <summary>
        /// Same text as Constants.ActionProcessorName, which the attribute above uses.
        /// </summary>
        public const string ServiceName = "vista/pc/2 Action Processor";

        public ActionProcessor(IServiceJobContext jobContext, System.Threading.CancellationToken cancellationToken) : base(jobContext, cancellationToken){
        }
    }
}
