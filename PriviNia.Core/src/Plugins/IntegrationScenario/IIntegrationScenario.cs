/*
 * Each scenario takes an untyped config of its ConfigType. ValidateAsync returns validation
 * results for that config, ProcessAsync runs it, and DisableAsync turns the scenario off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
	public interface IIntegrationScenario
	{
		Type ConfigType { get; }
		
		Task<IEnumerable<ValidationResult>> ValidateAsync(
			object config
		);

		Task ProcessAsync(
			object config
		);

		Task DisableAsync();
	}
}
