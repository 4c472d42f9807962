/*
 * Settings for the equipment sync component, registered by key with the equipment datatype. It
 * holds comma-separated filters on equipment type, GL department, cost center and status, and the
 * same five-slot organization list set the employee component uses.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [IntegrationConfig("SpectrumApeMobileEquipmentToEquipment", IntegrationConfigHack.Datatype.Equipment)]
    public class EquipmentIntegrationComponent : IntegrationComponentConfig
    {
        
        [Title("Filters applied to all Equipment Organization Lists")]
        public SpectrumEquipmentConfigs SpectrumEquipmentConfigs { get; set; }

        /// <summary>
        /// Five is the number of slots OrgLists defines, not a separate check.
        /// </summary>
        [Title("Create Equipment Organization Lists")]
        [Description("Create up to 5 new Equipment Organization Lists in ApeMobile.")]
        public OrgLists OrgLists { get; set; }
    }

    /// <summary>
    /// Each filter is one comma-separated list kept as a single string, and no splitting or
    /// validation happens here.
    /// </summary>
    public class SpectrumEquipmentConfigs
    {
        [Title("Sync only Equipment with one of these Equipment Types")]
        [Description("Comma separated string list")]
        public string EquipmentTypeList { get; set; }

        [Title("Sync only Equipment with one of these GL Departments")]
        [Description("Comma separated string list")]
        public string GlDeptList { get; set; }

        [Title("Sync only Equipment with one of these Cost Centers")]
        [Description("Comma separated string list")]
        public string CostCenterList { get; set; }

        [Title("Sync only Equipment with one of these Statuses")]
        [Description("Comma separated string list")]
        public string EquipmentStatusList { get; set; }
    }
}
