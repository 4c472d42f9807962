using System.Threading;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.VelrilinAppNetworkPlugin;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Registers what the Selrotix runners take beyond what the connector gives every job: the
    /// microservice runner posts to the "Selrotix" object processor, whose name its constructors
    /// take, so for that job the runner is registered with the name (through its job context
    /// constructor).
    /// </summary>
    public class SelrotixStartup : IPartnerLibraryStartup
    {
        public const string ObjectProcessorName = "Selrotix";

        public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceJobContext serviceJobContext)
        {
            if (serviceJobContext.ServiceContext?.GetService()?.ServiceName == ViewpointMicroRunner.ServiceName)
            {
                containerBuilder.RegisterType<ViewpointMicroRunner>().As<IServiceRunner>().AsSelf()
                    .UsingConstructor(typeof(IServiceJobContext), typeof(CancellationToken), typeof(IPriviNiaApiCommunicator), typeof(string))
                    .WithParameter("objectProcessorName", ObjectProcessorName);
            }

            return Task.CompletedTask;
        }
    }
}
