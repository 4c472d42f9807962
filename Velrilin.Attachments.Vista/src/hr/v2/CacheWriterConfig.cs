/*
 * Defines the settings for the vista/hr/2 cache writer: one Api section that holds eleven nested
 * sections, each with a single Enable switch for one object path. Title and Description attributes
 * label the sections and switches, and each Description pairs the names on the left of its arrow
 * with the object path on the right. The constructor fills every section with a new instance, so a
 * freshly built config has no null sections and every switch starts at false. CacheWriter reads
 * these switches through a null-conditional chain.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.hr.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// The constructor sets this property; if it is later replaced with null, CacheWriter
        /// treats every object as disabled.
        /// </summary>
        [Title("vista/hr/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each property here matches one Config?.ApiConfig?.X?.Enable read in CacheWriter. Adding
        /// an object therefore needs a property here, an instance in the constructor and a
        /// registration in CacheWriter.
        /// </summary>
        public class Api
        {
            [Title("Resource Master")]
            public ResourceMaster ResourceMaster { get; set; }
            [Title("Resource Dependents")]
            public ResourceDependents ResourceDependents { get; set; }
            [Title("Resource Skills")]
            public ResourceSkills ResourceSkills { get; set; }
            [Title("Benefit Codes")]
            public BenefitCodes BenefitCodes { get; set; }
            [Title("Resource Benefits")]
            public ResourceBenefits ResourceBenefits { get; set; }
            [Title("Resource Training")]
            public ResourceTraining ResourceTraining { get; set; }
            [Title("Codes")]
            public Codes Codes { get; set; }
            [Title("Resource Salary History")]
            public ResourceSlryHistry ResourceSlryHistry { get; set; }
            [Title("Position Codes")]
            public PositionCodes PositionCodes { get; set; }
            [Title("Resource Employment History")]
            public ResourceEmpHistory ResourceEmpHistory { get; set; }
            [Title("Resource Scheduling")]
            public ResourceScheduling ResourceScheduling { get; set; }
        }

        /// <summary>
        /// Enable is a plain bool that defaults to false, so this object stays off until the switch
        /// is set.
        /// </summary>
        public class ResourceScheduling
        {
            [Description("HRES -> vista/hr/2/resource_scheduling")]
            public bool Enable { get; set; }
        }

        public class ResourceMaster
        {
            [Description("HRRM -> vista/hr/2/resources")]
            public bool Enable { get; set; }
        }

        public class ResourceDependents
		{
            [Description("HRDP -> vista/hr/2/resource_dependents")]
            public bool Enable { get; set; }
        }

        public class ResourceSkills
        {
            [Description("HRRS -> vista/hr/2/resource_skills")]
            public bool Enable { get; set; }
        }

        public class BenefitCodes
        {
            [Description("HRBC -> vista/hr/2/benefit_codes")]
            public bool Enable { get; set; }
        }

        public class ResourceBenefits
        {
            /// <summary>
            /// This is the only Description that lists several names, separated by commas, for a
            /// single object path.
            /// </summary>
            [Description("HREB,HRBL,HRBE,HRResBenACACoverageHist -> vista/hr/2/resource_benefits")]
            public bool Enable { get; set; }
        }

        public class ResourceTraining
        {
            [Description("HRET -> vista/hr/2/resource_training")]
            public bool Enable { get; set; }
        }

        public class Codes
        {
            [Description("HRCM -> vista/hr/2/codes")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// CacheWriter reads this section through the ResourceSlryHistry property, so renaming that
        /// property means changing the read there as well.
        /// </summary>
        public class ResourceSlryHistry
        {
            [Description("HRSH -> vista/hr/2/resource_slry_histry")]
            public bool Enable { get; set; }
        }

        public class PositionCodes
        {
            [Description("HRPC -> vista/hr/2/position_codes")]
            public bool Enable { get; set; }
        }

        public class ResourceEmpHistory
        {
            [Description("HREH -> vista/hr/2/resource_emp_history")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Creates all eleven sections up front so that the null fallbacks in CacheWriter only
        /// matter when a loaded config clears a section. Every Enable stays false until it is set.
        /// </summary>
        public CacheWriterConfig()
        {
            this.ApiConfig = new Api
            {
                ResourceMaster = new ResourceMaster(),
                ResourceDependents = new ResourceDependents(),
                ResourceTraining = new ResourceTraining(),
                ResourceSkills = new ResourceSkills(),
                BenefitCodes = new BenefitCodes(),
                ResourceBenefits = new ResourceBenefits(),
                Codes = new Codes(),
                ResourceSlryHistry = new ResourceSlryHistry(),
                PositionCodes = new PositionCodes(),
                ResourceEmpHistory = new ResourceEmpHistory(),
                ResourceScheduling = new ResourceScheduling(),
            };
        }
    }
}
