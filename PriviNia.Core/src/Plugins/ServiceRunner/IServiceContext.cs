/*
 * Gives the current Service and its numeric id.
 */
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	public interface IServiceContext
	{
		Service GetService();

		int GetServiceId();
	}
}
