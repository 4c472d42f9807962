using PriviNia.Core.ApiSystemModels;
using System.Threading.Tasks;

namespace PriviNia.Core.ConfigModels.Connections
{
	/// <summary>
	/// Lifecycle runs Connect, then any CheckConnection calls, then Disconnect, and each call gets
	/// the same SystemConfiguration.
	/// </summary>
	public interface IConnectionType
	{
		/// <summary>
		/// Do initial connection in this method
		/// </summary>
		/// <param name="config"></param>
		Task Connect(SystemConfiguration config);

		/// <summary>
		/// Check that the connection is still valid
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		Task<bool> CheckConnection(SystemConfiguration config);

		/// <summary>
		/// When the job completes, disconnect
		/// </summary>
		Task Disconnect(SystemConfiguration config);
	}
}
