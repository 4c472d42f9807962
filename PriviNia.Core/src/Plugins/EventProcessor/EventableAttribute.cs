/*
 * Marks a class as one that events can be named for, since EventHelpers.EventName rejects any type
 * without it. The flag, false by default, merges created and updated events into Upserted.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EventableAttribute : Attribute
    {
        public bool CombineInsertedAndUpdatedEvents { get; }

        public EventableAttribute(bool combineInsertedAndUpdatedEvents = false)
        {
            CombineInsertedAndUpdatedEvents = combineInsertedAndUpdatedEvents;
        }
    }
}
