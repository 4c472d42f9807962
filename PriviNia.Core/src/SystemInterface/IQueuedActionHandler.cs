using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Core.SystemInterface
{
	/// <summary>
	/// The architecture for our extensibility for invoking operations
	/// based on action instances via the queues.
	/// 
	/// This is the processor for a target interface system that handles
	/// incoming action instances.
	/// </summary>
	public interface IQueuedActionHandler
	{
		/// <summary>
		/// The cancellation token is passed in so long-running handling can stop.
		/// </summary>
		Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);
	}
}
