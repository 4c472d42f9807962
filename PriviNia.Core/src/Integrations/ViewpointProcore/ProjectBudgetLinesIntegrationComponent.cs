/*
 * Registers the project budget lines component under its name and datatype, with only the
 * inherited base settings.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_BudgetLines", IntegrationConfigHack.Datatype.ProjectBudgetLines)]
    public class ProjectBudgetLinesIntegrationComponent : IntegrationComponentConfig
    {
    }
}
