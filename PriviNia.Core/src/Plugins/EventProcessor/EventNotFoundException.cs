/*
 * Thrown by EventProcessor when no public instance method has an EventAttribute whose name matches
 * the requested event. When the attribute gives no name, the method name is used for the match.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public class EventNotFoundException : Exception
    {
        public EventNotFoundException(string eventName)
            : base(GetMessage(eventName))
        {
        }

        private static string GetMessage(string eventName)
        {
            return string.Format("Event with a name {0} not found. Ensure that the method is an instance method (not static) and is public.", eventName);
        }
    }
}
