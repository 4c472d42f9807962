using System.Collections.Generic;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	/// <summary>
	/// The dictionary is keyed by service name, the same name IsServiceRegistered tests.
	/// </summary>
	public interface IServiceProvider
	{
		IDictionary<string, IServiceRunner> GetServices();

		/// <summary>
		/// Indicates if the provider has the named service runner available for use.
		/// </summary>
		bool IsServiceRegistered(string serviceName);

	}
}
