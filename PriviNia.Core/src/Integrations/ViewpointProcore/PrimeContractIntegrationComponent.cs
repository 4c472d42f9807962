/*
 * Prime contract component settings registered as Project_PrimeContracts. The single added flag,
 * when checked, switches prime contract change order exports to the flow based, unit based form.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_PrimeContracts", IntegrationConfigHack.Datatype.PrimeContracts)]
    public class PrimeContractIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Flow Based PCCO Export")]
        [Description("If the subscriber wants to use unit based PCCO exports this config must be checked.")]
        public bool UseFlowBasedPrimeContractChangeOrderExport { get; set; }
    }
}
