/*
 * Three separate switches, each off by default, for uploading PM firms, project firms and firm
 * contacts on top of the shared upload options.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class FirmOptions : VpUploadOptions
    {
        [Title("Upload PM Firms?")]
        public bool UploadFirms { get; set; } = false;

        [Title("Upload PM Project Firms?")]
        public bool UploadPMProjectFirms { get; set; } = false;

        [Title("Upload PM Firm Contacts?")]
        public bool UploadFirmContracts { get; set; } = false;
    }
}
