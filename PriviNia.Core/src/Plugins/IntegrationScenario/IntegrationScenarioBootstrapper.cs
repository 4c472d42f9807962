/*
 * Plugin bootstrapper that collects every IIntegrationScenario export through MEF. It offers them
 * to IIntegrationScenarioProvider callers as a dictionary keyed by each scenario's metadata name.
 */
using GnetLogger;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using PriviNia.Core.Plugins.ObjectProcessor;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
    public class IntegrationScenarioBootstrapper : PluginBootstrapper, IIntegrationScenarioProvider
    {
        /// <summary>
        /// Imports every IIntegrationScenario export, each wrapped lazily with scenario metadata.
        /// </summary>
        [ImportMany(typeof(IIntegrationScenario))]
        private IEnumerable<Lazy<IIntegrationScenario, IIntegrationScenarioMetadata>> IntegrationScenarios;

        public IntegrationScenarioBootstrapper()
        {
        }

        public IntegrationScenarioBootstrapper(ILogger logger)
            : base(logger)
        {
        }

        /// <summary>
        /// Returns null while the import field is unset. Reading Value on each entry creates every
        /// scenario, and two exports with the same Name make ToDictionary throw ArgumentException.
        /// </summary>
        public IDictionary<string, IIntegrationScenario> GetIntegrationScenarios()
        {
            return IntegrationScenarios?.ToDictionary(o => o.Metadata.Name, o => o.Value);
        }
    }
}
