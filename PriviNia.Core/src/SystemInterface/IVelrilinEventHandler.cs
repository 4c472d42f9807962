using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Core.SystemInterface
{
	/// <summary>
	/// The architecture for our extensibility for reporting events
	/// that have happened in our systems for consumption by partners and
	/// potentially integrated apps.
	/// 
	/// This is the processor for a target interface system that
	/// takes inventory of the event (memorializes it through the system
	/// we're plugging into) and potentially schedules actions and other
	/// events (a system event can be nested into multiple other events,
	/// believe it or not).
	/// </summary>
	public interface IVelrilinEventHandler
	{
		/// <summary>
		/// The cancellation token is passed in so event handling can stop.
		/// </summary>
		Task<EventHandlerOutcome> HandleEventAsync(VelrilinEvent velrilinEvent, CancellationToken cancellationToken);
	}
}
