/*
 * Nested settings that PoActionProcessor reads as
 * ActionsServiceConfig.PendingPo.Enable_Add_PendingPo.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1
{
    public class PoActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Labelled with the APP_V1 prefix.
        /// </summary>
        [Title(PoConstants.APP_V1)]
        public ActionsServiceConfig ActionsServiceConfig { get; set; }
    }

    public class ActionsServiceConfig
    {
        public PendingPoConfig PendingPo { get; set; }
    }
    
    public class PendingPoConfig
    {
        /// <summary>
        /// Defaults to false, which keeps the add handler off.
        /// </summary>
        [Description(PoConstants.PoPendingAdd)]
        public bool Enable_Add_PendingPo { get; set; }
    }
}
