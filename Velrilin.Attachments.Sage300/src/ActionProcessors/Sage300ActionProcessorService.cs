/*
 * Registers the Sage300 action processor as a runnable service. Its constructor binds two
 * data-object action endpoints to their handler types, each with its own section of the service
 * config.
 */
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.add;
using System.Threading;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// The attribute ties the service's display name to the service and system config types it is
    /// run with.
    /// </summary>
    [ServiceRunner("Sage300 Action Processor", typeof(Sage300ActionProcessorServiceConfig), typeof(Sage300SystemConfig))]
    public class Sage300ActionProcessorService : QueuedActionHandlerApiServiceV2<Sage300ActionProcessorServiceConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// Same text as the name given in the ServiceRunner attribute.
        /// </summary>
        public const string ServiceName = "Sage300 Action Processor";

        public Sage300ActionProcessorService(IServiceJobContext jobContext, CancellationToken cancellationToken) : 
            base(jobContext, cancellationToken)
        {

            RegisterHandlerForDataObjectAction<AddInvoiceBatchActionHandler>(
                dataObjectActionEndpoint: "sage300/ap/1/invoice_batches/add",
                config: Config.InvoiceBatch_Add_Config);

            // The invoice handler is bound to the add_attachments endpoint, not an add endpoint,
            // and uses the attachment config section.
            RegisterHandlerForDataObjectAction<AddInvoiceActionHandler>(
                dataObjectActionEndpoint: "sage300/ap/1/invoices/add_attachments", 
                config: Config.Invoice_AddAttachment_Config);

        }
    }
}
