/*
 * Builds event name strings made of a system name, a type name and an event kind, separated by
 * single spaces. The Conformed helpers fix the system name to Conformed and limit T to
 * ConformedBase, while the others take any system name. Every path ends in EventName(string, Type,
 * EventType), which requires the type to carry EventableAttribute.
 */
using System;
using System.Reflection;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public static class EventHelpers
    {
        public static readonly string ConformedSystemName = "Conformed";

        public static string CreatedConformed<T>() where T : ConformedBase
        {
            return EventName<T>(ConformedSystemName, EventType.Created);
        }

        public static string UpdatedConformed<T>() where T : ConformedBase
        {
            return EventName<T>(ConformedSystemName, EventType.Updated);
        }

        public static string DeletedConformed<T>() where T : ConformedBase
        {
            return EventName<T>(ConformedSystemName, EventType.Deleted);
        }

        public static string Created<T>(string systemName)
        {
            return EventName<T>(systemName, EventType.Created);
        }

        public static string Updated<T>(string systemName)
        {
            return EventName<T>(systemName, EventType.Updated);
        }

        public static string Deleted<T>(string systemName)
        {
            return EventName<T>(systemName, EventType.Deleted);
        }

        private static string EventName<T>(string systemName, EventType eventType)
        {
            return EventName(systemName, typeof(T), eventType);
        }

        /// <summary>
        /// Throws InvalidOperationException before building any name when the type lacks
        /// EventableAttribute, so a caller of any helper here can get that exception.
        /// </summary>
        public static string EventName(string systemName, Type type, EventType eventType)
        {
            if (!Attribute.IsDefined(type, typeof(EventableAttribute)))
            {
                throw new InvalidOperationException("Type is not attributed with EventableAttribute.");
            }
            var attribute = type.GetCustomAttribute<EventableAttribute>();
            // With combining turned on, Created and Updated both become Upserted while Deleted is
            // kept. For example, for a class Job marked this way, Updated<Job>("Conformed")
            // returns "Conformed Job Upserted".
            if (attribute.CombineInsertedAndUpdatedEvents)
            {
                if (eventType == EventType.Created || eventType == EventType.Updated)
                {
                    eventType = EventType.Upserted;
                }
            }
            return $"{systemName} {type.Name} {eventType}";
        }
    }
}
