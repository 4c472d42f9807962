/*
 * Hands out event processors keyed by string name.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Plugins.EventProcessor
{
	public interface IEventProcessorProvider
	{
		IDictionary<string, IEventProcessor> GetEventProcessors();
	}
}
