/*
 * Lists the Viewpoint company and group numbers that reads and inserts are scoped to, as a config
 * model whose attributes supply schema titles, descriptions and required flags. DefaultCompany is
 * the one required member. The other six arrays are optional and have no initializers, so they
 * stay null when not configured, which is distinct from an empty array. Deriving from ConfigBase
 * and implementing ICompanyConfig lets it be passed wherever either type is expected.
 */
using System;
using System.Linq;
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class ViewpointCompanyConfig : ConfigBase, ICompanyConfig
    {
        /// <summary>
        /// Carries both Required and RequiredConfiguration. As an array it can hold several company
        /// numbers, and nothing here limits its length or rejects duplicate numbers.
        /// </summary>
        [Title("Default Company")]
        [Required]
        [RequiredConfigurationAttribute]
        [Description("Default Viewpoint Company number to use when reading or inserting data that belong to a Company.")]
        public Int32[] DefaultCompany { get; set; }


        [Title("Equipment Companies")]
        [Description("(optional) Allows you to override what companies you want to read equipment from. If none are specified, the default company will be used instead.")]
        public Int32[] EquipmentCompanies { get; set; }

        [Title("Employee Companies")]
        [Description("(optional) Allows you to override what companies you want to read employees from. If none are specified, the default company will be used instead.")]
        public Int32[] EmployeeCompanies { get; set; }

        [Title("Jobs Companies")]
        [Description("(optional) Allows you to override what companies you want to read jobs from. If none are specified, the default company will be used instead.")]
        public Int32[] JobCompanies { get; set; }

        [Title("Service Management Companies")]
        [Description("(optional) Allows you to override what companies you want to read service management stuff from. If none are specified, the default company will be used instead.")]
        public Int32[] ServiceManagementCompanies { get; set; }

        /// <summary>
        /// The three group arrays are declared with int, the same type as Int32 above. This model
        /// only holds the lists and computes no groups itself.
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
