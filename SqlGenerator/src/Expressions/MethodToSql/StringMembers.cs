/*
 * Caches reflection handles for string.IsNullOrEmpty(string) and the string Length property,
 * resolved once when the class initializes.
 */
using System;
using System.Reflection;

namespace SqlGenerator.Expressions.MethodToSql
{
    public static class StringMembers
    {
        public static readonly MethodInfo StringIsNullOrEmpty = typeof(string).GetMethod("IsNullOrEmpty", new Type[] { typeof(string) });
        public static readonly PropertyInfo StringLengthPropertyInfo = typeof(string).GetProperty("Length");
    }
}
