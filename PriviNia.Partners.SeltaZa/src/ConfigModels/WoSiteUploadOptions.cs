/*
 * Two upload flags, one for work order addresses and one for their site user defined fields,
 * nested inside the upload config.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class WoSiteUploadOptions
    {
        [Title("Upload Work Order Addresses")]
        public bool UploadWorkOrderAddresses { get; set; }

        [Title("Upload Work Order Sites User Defined Fields")]
        public bool UploadWoSiteUDFs { get; set; }
    }
}
