/*
 * Hands out universal plugin request handlers keyed by string name.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
	public interface IUniversalPluginRequestHandlerProvider
	{
		IDictionary<string, IUniversalPluginRequestHandler> GetUniversalPluginRequestHandlers();
	}
}
