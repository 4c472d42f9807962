/*
 * Metadata naming a scenario and its config type.
 */
using System;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
	public interface IIntegrationScenarioMetadata
	{
		string Name { get; }
		Type ConfigType { get; }
	}
}
