/*
 * Extends the base queued-handler settings for invoice attachments with a flag that keeps the file
 * link out of the Sage 300 database.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class InvoiceAddAttachmentActionHandlerConfig : QueuedActionHandlerConfig
    {
        [Title("Skip database update?")]
        [Description("This will prevent us from updating the Sage 300 database with the file link.")]
        public bool SkipDatabaseUpdate { get; set; }
    }
}
