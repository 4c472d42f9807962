/*
 * Adds one switch, off by default, for uploading master contracts on top of the shared upload
 * options.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class MasterContractOptions : VpUploadOptions
    {
        [Title("Upload Master Contracts?")]
        public bool UploadMasterContracts { get; set; } = false;
    }
}
