/*
 * Plain holder of the event job id and the organization id that make up an event execution
 * context.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public class EventExecutionContext : IEventExecutionContext
    {
        public Guid EventJobId { get; set; }

        public int OrganizationId { get; set; }
    }
}
