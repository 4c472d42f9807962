using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PriviNia.Core.Contracts
{
    /// <summary>
    /// Reads the [DependentOn] attributes of record types.
    /// </summary>
    public static class DependencyHelpers
    {
        /// <summary>
        /// The types that the given type names directly in its [DependentOn] attributes, with the
        /// type itself first when includeSelf is true.
        /// </summary>
        public static List<Type> GetDependencies(Type type, bool includeSelf)
        {
            var dependencies = type.GetCustomAttributes<DependentOnAttribute>(true)
                .Select(a => a.DependentOnType)
                .Distinct()
                .ToList();

            if (includeSelf)
            {
                dependencies.Insert(0, type);
            }

            return dependencies;
        }

        /// <summary>
        /// Every type that the given types depend on, directly or through other types, and the
        /// given types themselves when includeSelf is true.
        /// </summary>
        public static List<Type> GetDependentTypesAsList(List<Type> types, bool includeSelf)
        {
            var result = new List<Type>();
            var toVisit = new Queue<Type>(types.SelectMany(t => GetDependencies(t, false)));

            if (includeSelf)
            {
                result.AddRange(types.Distinct());
            }

            while (toVisit.Any())
            {
                var type = toVisit.Dequeue();
                if (result.Contains(type))
                {
                    continue;
                }

                result.Add(type);
                foreach (var dependency in GetDependencies(type, false))
                {
                    toVisit.Enqueue(dependency);
                }
            }

            return result;
        }
    }
}
