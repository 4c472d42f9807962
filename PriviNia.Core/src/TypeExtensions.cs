using System;
using ReflectionExtensions = global::SqlGenerator.Extensions.ReflectionExtensions;

namespace PriviNia.Core
{
    /// <summary>
    /// The type tests of SqlGenerator's ReflectionExtensions, for PriviNia.Core's own namespaces.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// True when the type derives from or implements T.
        /// </summary>
        public static bool Is<T>(this Type type) => ReflectionExtensions.Is<T>(type);

        /// <summary>
        /// True when the type derives from or implements compareType, which may be an open generic
        /// class.
        /// </summary>
        public static bool Is(this Type type, Type compareType) => ReflectionExtensions.Is(type, compareType);

        /// <summary>
        /// Value types, string and the other types that map to a single column.
        /// </summary>
        public static bool IsSimpleType(this Type type) => ReflectionExtensions.IsSimpleType(type);
    }
}
