/*
 * Routes queued accounts-payable invoice actions to their handlers: add, add_attachment and
 * add_v2. The constructor registers each handler type under its own route suffix. Whether that
 * handler processes queued events comes from a boolean in ApActionProcessorConfig, which the
 * constructor reads through the inherited Config after the base constructor has run. The config
 * class holds only these switches, grouped under Api and invoices.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.@add;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add_attachment;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add_v2;
using System.Net.Http;
using System.Threading;
using GnetLogger;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2
{
    /// <summary>
    /// The runner name in the attribute is the same text as ServiceRunnerName, and the attribute
    /// ties this runner to its service config type and the Sage 100 system config type.
    /// </summary>
    [ServiceRunner("sage100/ap/2 Action Processor", typeof(ApActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class ApActionProcessor : QueuedActionHandlerApiServiceV2<ApActionProcessorConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = "sage100/ap/2 Action Processor";

        public ApActionProcessor(
           IServiceJobContext jobContext,
           CancellationToken cancellationToken,
           IHttpClientFactory httpClientFactory,
           ILogger logger
           ) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            var suffix_invoices_add = "sage100/ap/2/invoices/add";
            // The comparison with true makes a missing ApiConfig or Invoices section count as
            // disabled: the handler is still registered, but ProcessQueuedEvent is false.
            RegisterHandlerForDataObjectAction<AddInvoiceActionHandler>(suffix_invoices_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig?.Invoices?.Enable_add == true });
            var suffix_invoices_add_attachment = "sage100/ap/2/invoices/add_attachment";
            RegisterHandlerForDataObjectAction<AddInvoiceAttachmentActionHandler>(suffix_invoices_add_attachment, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig?.Invoices?.Enable_add_attachments == true });
            var suffix_invoices_add_v2 = "sage100/ap/2/invoices/add_v2";
            // The v2 handler has its own switch, so add and add_v2 can be enabled separately or
            // together.
            RegisterHandlerForDataObjectAction<AddInvoiceV2ActionHandler>(suffix_invoices_add_v2, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig?.Invoices?.Enable_add_v2 == true });
        }
    }

    public class ApActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Creating the nested objects here means a new config has every switch present and false,
        /// rather than null sections.
        /// </summary>
        public ApActionProcessorConfig()
        {
            ApiConfig = new Api() { Invoices = new invoices() };
        }

        [Title("sage100/ap/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each Description repeats the route suffix that its switch controls, so the schema label
        /// matches the registration string used in ApActionProcessor.
        /// </summary>
        public class invoices
        {
            [Description("sage100/ap/2/invoices/add")]
            public bool Enable_add { get; set; }
            [Description("sage100/ap/2/invoices/add_attachment")]
            public bool Enable_add_attachments { get; set; }
            [Description("sage100/ap/2/invoices/add_v2")]
            public bool Enable_add_v2 { get; set; }
        }

        public class Api
        {
            [Title("Invoices")]
            public invoices Invoices { get; set; }
        }
    }
}
