/*
 * Settings for the cost code sync component, registered by its key with the cost codes datatype.
 * Its one setting holds a comma-separated job phase status filter.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [IntegrationConfig("SpectrumApeMobileCostCodeToCostCode", IntegrationConfigHack.Datatype.CostCodes)]
    public class CostCodeIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Sync only Job Phases with one of these Statuses")]
        [Description("Comma separated string list")]
        public string JobPhaseStatusList { get; set; }
    }
}
