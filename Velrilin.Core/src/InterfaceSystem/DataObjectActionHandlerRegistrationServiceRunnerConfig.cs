/*
 * Plain settings for a service runner: a version defaulting to 1, nullable batch, timeout,
 * parallel and divider limits that stay null unless set, and a JSON service template.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Core.InterfaceSystem
{
    public class DataObjectActionHandlerRegistrationServiceRunnerConfig
    {
        public int Version { get; set; } = 1;

        public string ServiceName { get; set; }

        public int? MaxBatchSize { get; set; }

        public int? BatchTimeoutInSeconds { get; set; }

        public JObject ServiceConfigTemplate { get; set; }

        public bool Deregister { get; set; }
        public int? ParallelLimit { get; set; }

        public int? DividerLimit { get; set; }
    }
}
