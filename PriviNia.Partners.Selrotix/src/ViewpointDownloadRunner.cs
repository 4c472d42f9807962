using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;


namespace PriviNia.Partners.Selrotix
{
    [ServiceRunner("Selrotix Download", typeof(ViewpointDownloadConfig), typeof(ConnectionAndStandardConfigs))]
    public partial class ViewpointDownloadRunner : ServiceRunner<ViewpointDownloadConfig, ConnectionAndStandardConfigs>
    {
    }
}
