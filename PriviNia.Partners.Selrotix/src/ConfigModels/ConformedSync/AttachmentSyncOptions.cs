/*
 * Extends the shared SyncOptions settings with two boolean flags, one for submittal attachments
 * and one for RFI attachments, each with a Title label.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels.ConformedSync
{
    public class AttachmentSyncOptions : SyncOptions
    {
        [Title("Sync Submittal Attachments?")]
        public bool SyncSubmittalAttachments { get; set; }

        [Title("Sync RFI Attachments?")]
        public bool SyncRfiAttachments { get; set; }
    }
}
