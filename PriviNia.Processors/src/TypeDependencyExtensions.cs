using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Processors
{
    /// <summary>
    /// Orders service database types so that a type comes after the types of the list that its
    /// properties refer to (directly or as a collection's element).
    /// </summary>
    public static class TypeDependencyExtensions
    {
        public static IEnumerable<Type> SortedByPropertyDependency(this IEnumerable<Type> types)
        {
            var list = types.Distinct().ToList();
            var sorted = new List<Type>();
            var visiting = new HashSet<Type>();

            void Visit(Type type)
            {
                // A type already placed, or one met again inside a reference cycle, keeps its place.
                if (sorted.Contains(type) || !visiting.Add(type))
                {
                    return;
                }

                foreach (var dependency in type.GetProperties().Select(p => ReferencedType(p.PropertyType)))
                {
                    if (dependency != type && list.Contains(dependency))
                    {
                        Visit(dependency);
                    }
                }

                sorted.Add(type);
            }

            foreach (var type in list)
            {
                Visit(type);
            }

            return sorted;
        }

        private static Type ReferencedType(Type propertyType)
        {
            if (propertyType.IsArray)
            {
                return propertyType.GetElementType();
            }

            if (propertyType != typeof(string) && propertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                return propertyType.GetGenericArguments().Last();
            }

            return propertyType;
        }
    }
}
