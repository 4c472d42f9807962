/*
 * Works like IPartnerLibraryStartup but also passes an IServiceCollection, so a library can
 * register services through Autofac or Microsoft dependency injection.
 */
using Autofac;
using PriviNia.Core.Plugins.ServiceRunner;
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins
{
    public interface IPartnerLibraryStartupWithMicrosoftDI
    {
        Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext);
    }
}
