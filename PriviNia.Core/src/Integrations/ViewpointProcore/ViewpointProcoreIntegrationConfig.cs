
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    /// <summary>
    /// Declares the pair of systems this integration joins, naming Procore first and Selrotix
    /// second.
    /// </summary>
    [SourceAndTargetSystems("Procore", "Selrotix")]
    public class ViewpointProcoreIntegrationConfig : IntegrationConfig
    {
    }
}
