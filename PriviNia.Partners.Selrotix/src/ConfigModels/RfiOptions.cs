/*
 * Two off-by-default switches for uploading RFIs and their attachments, labelled with Description
 * rather than Title.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class RfiOptions
    {
        [Description("Upload RFIs?")]
        public bool UploadRFIS { get; set; } = false;

        [Description("Upload Rfi Attachments")]
        public bool UploadRfiAttachments { get; set; } = false;
    }
}
