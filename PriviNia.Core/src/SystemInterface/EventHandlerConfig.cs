/*
 * Holds the per-handler switch that turns event processing on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.SystemInterface
{
    public class EventHandlerConfig
    {
        [Title("Process this event?")]
        public bool ProcessEvent { get; set; }
    }
}
