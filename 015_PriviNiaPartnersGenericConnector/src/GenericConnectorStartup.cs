using Autofac;
using Connector.DbConnection;
using PriviNia.Core;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector
{
	public class GenericConnectorStartup : IPartnerLibraryStartup
	{
		/// <summary>
		/// Registers the database connection factory that the uploader constructors need, and the
		/// job's organization that the cache writers' readers and the FTP action handler take.
		/// </summary>
		public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceJobContext serviceJobContext)
		{
            containerBuilder.RegisterType<DbConnectionFactory>().AsImplementedInterfaces();
            containerBuilder.RegisterInstance(serviceJobContext.OrganizationContext).As<IOrganizationContext>();

			return Task.CompletedTask;
		}
	}
}
