/*
 * Marks a public instance method as an event handler for EventProcessor. It names the event, the
 * executor allowed to fire it and an optional configuration type.
 */
using System;
using PriviNia.Core.Extensions;

namespace PriviNia.Core.Plugins.EventProcessor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EventAttribute : Attribute
    {
        public Type ConfigurationType { get; }

        public EventExecutor EventExecutor { get; }

        public string EventName { get; }

        /// <summary>
        /// Leaves EventName and ConfigurationType null, so EventProcessor falls back to the
        /// method's own name as the event name.
        /// </summary>
        public EventAttribute(EventExecutor eventExecutor)
        {
            EventExecutor = eventExecutor;
        }

        public EventAttribute(string eventName, EventExecutor eventExecutor, Type configurationType = null)
        {
            // A null configuration type is allowed; only a type that IsSimpleType reports as
            // simple is rejected.
            if(configurationType != null && configurationType.IsSimpleType())
            {
                throw new ArgumentException("Configuration type cannot be a simple type!", nameof(configurationType));
            }
            ConfigurationType = configurationType;
            EventName = eventName;
            EventExecutor = eventExecutor;
        }
    }
}
