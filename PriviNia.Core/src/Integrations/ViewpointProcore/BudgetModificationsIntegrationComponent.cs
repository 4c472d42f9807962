/*
 * Budget modification component settings, tagged with the name BudgetModifications and the
 * matching datatype. To the inherited base settings they add an ACO number prefix string and a
 * flag that chooses the flow based budget export over the legacy one.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("BudgetModifications", IntegrationConfigHack.Datatype.BudgetModifications)]
    public class BudgetModificationsIntegrationComponent : IntegrationComponentConfig
    {
        [Title("ACO Number Prefix")]
        public string AcoNumberPrefix { get; set; }

        [Title("Flow Based Budget Export")]
        [Description("Flag to disable Legacy Exports of the Budget and use the new Flow based Budget Exports.")]
        public bool UseFlowBasedBudgetExport { get; set; }
    }
}
