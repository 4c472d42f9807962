/*
 * Registers DbConnectionFactory in the Autofac container under every interface it implements, so
 * services that ask for those interfaces receive it.
 */
using Autofac;
using Connector.DbConnection;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector
{
	public class GenericConnectorStartup : IPartnerLibraryStartup
	{
		public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceJobContext serviceJobContext)
		{
            containerBuilder.RegisterType<DbConnectionFactory>().AsImplementedInterfaces();

			return Task.CompletedTask;
		}
	}
}
