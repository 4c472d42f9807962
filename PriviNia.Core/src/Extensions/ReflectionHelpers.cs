using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PriviNia.Core.Extensions
{
    public static class ReflectionHelpers
    {
        /// <summary>
        /// The type a member stands for: a type itself, or the type of a property, field, method
        /// result or event handler.
        /// </summary>
        public static Type UnderlyingType(this MemberInfo member)
        {
            switch (member)
            {
                case Type type: return type;
                case PropertyInfo property: return property.PropertyType;
                case FieldInfo field: return field.FieldType;
                case MethodInfo method: return method.ReturnType;
                case EventInfo eventInfo: return eventInfo.EventHandlerType;
                default: throw new ArgumentException("Member must be a type, property, field, method or event.", nameof(member));
            }
        }

        /// <summary>
        /// True for Nullable&lt;T&gt;.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// True when the type is or implements IEnumerable&lt;T&gt;; string counts too.
        /// </summary>
        public static bool ImplementsGenericIEnumerable(this Type type)
        {
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                   || type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        /// <summary>
        /// The value of the named property; null when the object has no such property.
        /// </summary>
        public static object GetPropValue(this object obj, string propertyName, BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance)
        {
            return obj.GetType().GetProperty(propertyName, bindingFlags)?.GetValue(obj);
        }

        /// <summary>
        /// True when the value lies between the two bounds, both included.
        /// </summary>
        public static bool IsBetween(this DateTime value, DateTime start, DateTime end)
        {
            return value >= start && value <= end;
        }
    }
}
