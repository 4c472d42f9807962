/*
 * Company configuration for the connector: one required default company number plus optional
 * override arrays for each data category. Through ICompanyConfig, the first four properties feed
 * the Extensions helpers, which put DefaultCompany in place of a null or empty override.
 */
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    public class ViewpointCompanyConfig : ConfigBase, ICompanyConfig
    {
        /// <summary>
        /// Carries both Required and RequiredConfiguration; because it is a non-nullable int, it
        /// reads 0 when no value is set.
        /// </summary>
        [Title("Default Company")]
        [Description("Default Viewpoint Company number to use when reading or inserting data that belong to a Company.")]
        [Required]
        [RequiredConfiguration]
        public int DefaultCompany { get; set; }

        /// <summary>
        /// If this is left null or empty, EquipmentCompanies() in Extensions returns just
        /// DefaultCompany. If it is set, the default is not added to that list but still appears in
        /// UniqueCompanyIds.
        /// </summary>
        [Title("Equipment Companies")]
        [Description("(optional) Allows you to override what companies you want to read equipment from. If none are specified, the default company will be used instead.")]
        public int[] EquipmentCompanies { get; set; }

        [Title("Employee Companies")]
        [Description("(optional) Allows you to override what companies you want to read employees from. If none are specified, the default company will be used instead.")]
        public int[] EmployeeCompanies { get; set; }

        [Title("Jobs Companies")]
        [Description("(optional) Allows you to override what companies you want to read jobs from. If none are specified, the default company will be used instead.")]
        public int[] JobCompanies { get; set; }

        /// <summary>
        /// The Extensions helpers read only DefaultCompany and the three company arrays, not these
        /// group arrays.
        /// </summary>
        [Title("Vendor Groups")]
        [Description("(optional) Allows you to override what groups you want to read vendors from. If none are specified, the groups will be determined from all unique companies specified in this configuration.")]
        public int[] VendorGroups { get; set; }

        [Title("Phase Groups")]
        [Description("(optional) Allows you to override what groups you want to read phases from. If none are specified, the groups will be determined from all unique companies specified in this configuration.")]
        public int[] PhaseGroups { get; set; }

        [Title("Customer Groups")]
        [Description("(optional) Allows you to override what groups you want to read customers from. If none are specified, the groups will be determined from all unique companies specified in this configuration.")]
        public int[] CustomerGroups { get; set; }
    }
}
