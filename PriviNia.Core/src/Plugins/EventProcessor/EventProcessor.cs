/*
 * Base class that routes named events to its own methods by reflection. FireEvent and CanFireEvent
 * both resolve the name through GetEvent, which scans the public instance methods of the concrete
 * type for EventAttribute and requires exactly one match. The arguments object is then split into
 * method parameters by name, whether it arrives as a dictionary, a JSON token or a plain object.
 * Each value then passes through the Deserialize extension to the parameter's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public abstract class EventProcessor : IEventProcessor
    {
        public Task FireEvent(string eventName, object arguments)
        {
            var method = GetEvent(eventName);

            // Methods whose return type the Is extension reports as Task are invoked directly, and
            // their task is returned. Any other method runs on the thread pool through Task.Run.
            // In the first case, parameter resolution and the invoke both happen before FireEvent
            // returns.
            return method.ReturnType.Is(typeof(Task))
                ? (Task)method.Invoke(this, ResolveParameters(method, arguments))
                : Task.Run(() => method.Invoke(this, ResolveParameters(method, arguments)));
        }

        /// <summary>
        /// Compares the requested executor with the one on the event's attribute. An unknown or
        /// duplicated name throws instead of returning false.
        /// </summary>
        public bool CanFireEvent(string eventName, EventExecutor requestedEventExecutor)
        {
            return GetEvent(eventName).GetCustomAttribute<EventAttribute>().EventExecutor.Equals(requestedEventExecutor);
        }

        public EventInfo[] GetEvents()
        {
            // Lists every public instance method that has an EventAttribute, using the attribute's
            // EventName or, when that is null, the method name.
            return GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Select(m => new { Method = m, EventAttribute = m.GetCustomAttribute<EventAttribute>() })
                .Where(m => m.EventAttribute != null)
                .ToList()
                .Select(m => new EventInfo(m.EventAttribute.EventName ?? m.Method.Name, m.EventAttribute.EventExecutor, m.EventAttribute.ConfigurationType))
                .ToArray();
        }

        /// <summary>
        /// Matching on the resolved name is exact and case-sensitive. Two methods that share a
        /// name, such as overloads both marked with the attribute, make the lookup throw
        /// MultipleEventsFoundException.
        /// </summary>
        private MethodInfo GetEvent(string eventName)
        {
            var events = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Select(m => new { Method = m, EventAttribute = m.GetCustomAttribute<EventAttribute>() })
                .Where(m => m.EventAttribute != null && (m.EventAttribute.EventName ?? m.Method.Name).Equals(eventName))
                .Select(m =>m.Method)
                .ToList();

            if (!events.Any()) { throw new EventNotFoundException(eventName); }

            if (events.Count() > 1) { throw new MultipleEventsFoundException(eventName); }

            return events.Single();
        }

        /// <summary>
        /// Produces one value per declared parameter, in declaration order, as MethodInfo.Invoke
        /// expects.
        /// </summary>
        private object[] ResolveParameters(MethodInfo method, object arguments)
        {
            return method.GetParameters().Select(param => ResolveParameter(method, param, arguments)).ToArray();
        }

        /// <summary>
        /// Dictionaries and JSON tokens are handed to their own overloads. Otherwise the argument's
        /// public properties are searched for one whose name matches the parameter, ignoring case,
        /// and a parameter with no match gets null.
        /// </summary>
        private object ResolveParameter(MethodInfo methodInfo, ParameterInfo param, object obj)
        {
            if (obj is IDictionary<string, object> converted) { return ResolveParameter(methodInfo, param, converted); }
            if (obj is JToken token) { return ResolveParameter(methodInfo, param, token); }
            var property = obj.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => param.Name.Equals(p.Name, StringComparison.OrdinalIgnoreCase));

            if (property == null) { return null; }

            return property.GetValue(obj, null).Deserialize(param.ParameterType);
        }

        private object ResolveParameter(MethodInfo methodInfo, ParameterInfo param, JToken jToken)
        {
            // A JSON object is copied into a string-to-object dictionary so that it gets the same
            // case-insensitive matching; other tokens are indexed by the exact parameter name.
            if (jToken is IDictionary<string, JToken> jTokens)
            {
                return ResolveParameter(methodInfo, param, jTokens.ToDictionary(s => s.Key, s => (object) s.Value));
            }

            var property = jToken[param.Name];

            return property?.Deserialize(param.ParameterType);
        }

        private object ResolveParameter(MethodInfo methodInfo, ParameterInfo param, IDictionary<string, object> dict)
        {
            // Keys are compared ignoring case. A dictionary holding both "id" and "Id" makes
            // SingleOrDefault throw, and a dictionary with no matching key yields null.
            var key = dict.Keys.SingleOrDefault(k => param.Name.Equals(k, StringComparison.OrdinalIgnoreCase));

            return key == null ? null : dict[key].Deserialize(param.ParameterType);
        }
    }
}
