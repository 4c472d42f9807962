/*
 * Fires named events with arguments, checks whether a given executor may fire an event, and lists
 * the available events. IEventExecutionContext carries the job id and organization id of a run.
 */
using System;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public interface IEventProcessor
    {
        Task FireEvent(string eventName, object arguments);
        bool CanFireEvent(string eventName, EventExecutor requestedEventExecutor);
        EventInfo[] GetEvents();
    }

	public interface IEventExecutionContext
	{
		Guid EventJobId { get; }
		int OrganizationId { get; }
	}
}
