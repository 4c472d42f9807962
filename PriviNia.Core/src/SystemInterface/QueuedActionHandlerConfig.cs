/*
 * Holds the per-handler switch that decides whether a queued action instance is processed.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerConfig
    {
        [Title("Process this queued action instance?")]
        public bool ProcessQueuedEvent { get; set; }
    }
}
