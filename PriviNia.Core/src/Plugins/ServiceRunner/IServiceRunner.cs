/*
 * A runnable service with a single asynchronous RunAsync.
 */
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.ServiceRunner
{
	public interface IServiceRunner
	{
		Task RunAsync();
	}
}
