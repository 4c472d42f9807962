/*
 * Holds integration component settings keyed by string, with one IntegrationComponentConfig per
 * entry.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Integrations
{
    public class IntegrationConfig
    {
        public Dictionary<string, IntegrationComponentConfig> ComponentConfigurations { get; set; }

    }
}
