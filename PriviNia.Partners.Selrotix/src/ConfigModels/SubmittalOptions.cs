/*
 * Two off-by-default switches for uploading submittals and their attachments; it uses Description
 * attributes instead of Title.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class SubmittalOptions
    {
        [Description("Upload Submittals From Viewpoint")]
        public bool UploadSubmittals { get; set; } = false;

        [Description("Upload Submittal Attachments")]
        public bool UploadSubmittalAttachments { get; set; } = false;
    }
}
