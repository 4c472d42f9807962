/*
 * Hands out object processors keyed by string name.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Plugins.ObjectProcessor
{
	public interface IObjectProcessorProvider
	{
		IDictionary<string, IObjectProcessor> GetObjectProcessors();
	}
}
