/*
 * Describes one queued action handler run; ActionInstanceIds starts as an empty array rather than
 * null.
 */
using System;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerServiceRunConfig
    {
        public bool IsRtap { get; set; }
        public int Version { get; set; }
        public string ActionPath { get; set; }
        public Guid[] ActionInstanceIds { get; set; } = Array.Empty<Guid>();
    }
}
