/*
 * Hands out integration scenarios keyed by string name.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
	public interface IIntegrationScenarioProvider
	{
		IDictionary<string, IIntegrationScenario> GetIntegrationScenarios();
	}
}
