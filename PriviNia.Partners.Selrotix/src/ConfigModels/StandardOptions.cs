using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    /// <summary>
    /// The organizations a stream upload is for. ViewpointStreamUploadRunner logs them and runs no
    /// upload while Organization_id is 0 (no target organization).
    /// </summary>
    public class StandardOptions
    {
        [Title("Organization Id")]
        [Description("The organization the records are uploaded for; 0 uploads nothing.")]
        public int Organization_id { get; set; }

        [Title("Base Organization Ids")]
        [Description("The base organizations of this organization.")]
        public int[] CoreOrganization_ids { get; set; }
    }
}
