/*
 * Lets a partner library register its services in an Autofac ContainerBuilder, given the service
 * job context.
 */
using Autofac;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins
{
    public interface IPartnerLibraryStartup
    {
        Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceJobContext serviceJobContext);
    }
}
