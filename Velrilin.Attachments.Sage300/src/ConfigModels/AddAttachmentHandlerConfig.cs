/*
 * Adds a flag to skip the database update to the base queued-handler settings.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class AddAttachmentHandlerConfig : QueuedActionHandlerConfig
    {
        public bool SkipDatabaseUpdate { get; set; }
    }
}
