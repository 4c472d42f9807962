/*
 * Project cost code component settings. They add the name of the contract line item that imported
 * phases are attached to, and its description states the name used by default when it is not set.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_CostCodes", IntegrationConfigHack.Datatype.ProjectCostCodes)]
    public class ProjectCostCodesIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Default Contract Line Item Name")]
        [Description("When importing Contracts into Viewpoint, this will be the default name of the contract item which phases from Procore will be associated to. Defaults to 'Contoso Imported Phases'.")]
        public string DefaultContractLineItemName { get; set; }
    }
}
