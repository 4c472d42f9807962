using System.Threading.Tasks;
using Autofac;
using LibFileSystem;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Partners.Viewpoint
{
    /// <summary>
    /// Registers what the Viewpoint runners take beyond what the connector gives every job: the
    /// file system that the download runner puts invoice PDFs on before attaching them.
    /// </summary>
    public class ViewpointStartup : IPartnerLibraryStartup
    {
        public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceJobContext serviceJobContext)
        {
            containerBuilder.RegisterType<FileSystem>().As<IFileSystem>();

            return Task.CompletedTask;
        }
    }
}
