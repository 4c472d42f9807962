/*
 * Configuration schema for the ar/1 action processor, with one nested flag that enables the
 * customers add action; Title and Description attributes label each setting.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public class ViewpointAR1ActionProcessorConfig : QueuedActionHandlerServiceConfig
    {
        [Title("Viewpoint/ar/1")]
        public Api ApiConfig { get; set; }

        public class Api
        {
            [Title("Customers")]
            public Customers Customers { get; set; }
        }

        public class Customers
        {
            [Description("Viewpoint/ar/1/customers/add")]
            public bool Enable_Add { get; set; }
        }
    }
}
