/*
 * Company and group defaults implementing ICompanyConfig. Two switches force one phase group or
 * one vendor group across all companies. The required default company list is read through a
 * converter, so the config may give either one number or an array.
 */
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class GroupConfigurationSetUp : ICompanyConfig
    {
        [Title("Enforce a single phase group across all companies")]
        public bool EnforceSinglePhaseGroup { get; set; } = false;

        [Title("Enforce a single vendor group across all companies")]
        public bool EnforceSingleVendorGroup { get; set; } = false;

        [Title("Default Company")]
        [Required]
        [RequiredConfiguration]
        [Description("Default Viewpoint Company number to use when reading or inserting data that belong to a Company.")]
        [JsonConverter(typeof(IntegerOrArrayToArrayJsonConverter))]
        public int[] DefaultCompany { get; set; }
    }
}
