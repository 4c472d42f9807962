/*
 * Service-level settings for the Sage 300 action processor, extending the base queued-handler
 * service config with one section for adding invoice batches and one for adding invoice
 * attachments.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class Sage300ActionProcessorServiceConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("Invoice Batch Add Action Configuration")]
        public QueuedActionHandlerConfig InvoiceBatch_Add_Config { get; set; }

        [Title("Invoice Add Attachments Action Configuration")]
        public InvoiceAddAttachmentActionHandlerConfig Invoice_AddAttachment_Config { get; set; }
    }
}
