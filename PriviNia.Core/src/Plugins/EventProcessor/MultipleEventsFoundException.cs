/*
 * Thrown by the EventProcessor lookup when more than one public instance method resolves to the
 * same event name; the message includes that name.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public class MultipleEventsFoundException : Exception
    {
        public MultipleEventsFoundException(string eventName)
            : base(GetMessage(eventName))
        {
        }

        private static string GetMessage(string eventName)
        {
            return $"Event with a name {eventName} found with multiple declarations.";
        }
    }
}
