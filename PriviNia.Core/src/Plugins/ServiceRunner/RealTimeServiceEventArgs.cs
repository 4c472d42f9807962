/*
 * Carries the organization, the service id, the recurring runner and an enable flag for one
 * real-time service event.
 */
using System;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    public class RealTimeServiceEventArgs : EventArgs
    {
        public string OrganizationName { get; set; }

        public int OrganizationId { get; set; }

        public int ServiceId { get; set; }

        public IRecurringServiceRunner RecurringServiceRunner { get; set; }
        public bool enable { get; set; }
    }
}
