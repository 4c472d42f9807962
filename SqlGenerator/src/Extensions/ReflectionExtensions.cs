using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlGenerator.Extensions
{
    public static class ReflectionExtensions
    {
        public static string GetPropertyAccessor(this LambdaExpression expr)
        {
            return ( expr.GetUnderlyingMemberExpression() ).GetPropertyAccessor();
        }

        /// <summary>
        /// A UnaryExpression body (such as the boxing Convert in x =&gt; (object)x.Id) is
        /// unwrapped; its operand must be a member access or the cast throws.
        /// </summary>
        public static MemberExpression GetUnderlyingMemberExpression(this LambdaExpression expr)
        {
            if (expr.Body is UnaryExpression unaryExpression)
            {
                return (MemberExpression) unaryExpression.Operand;
            }

            if (!( expr.Body is MemberExpression memberExpression ))
            {
                throw new ArgumentException("Argument can't be decomposed into a member expression",
                                            nameof(expr));
            }

            return memberExpression;
        }

        /// <summary>
        /// Walks up nested member accesses to build a dotted path, e.g. x =&gt; x.A.B gives "A.B";
        /// a chain not ending at the parameter throws a NullReferenceException.
        /// </summary>
        public static string GetPropertyAccessor(this MemberExpression member)
        {
            var propertyAccesor = member.Member.Name;
            var isParameterExpression = member.Expression is ParameterExpression;
            while (!isParameterExpression)
            {
                member = ( member.Expression as MemberExpression );
                isParameterExpression = member.Expression is ParameterExpression;
                propertyAccesor = member.Member.Name + "." + propertyAccesor;
            }

            return propertyAccesor;
        }

        /// <summary>
        /// Determines whether the current type derives from or implements the specified closed type. Is analog of the is operator.
        /// </summary>
        /// <typeparam name="T">A closed type our current type may derive from</typeparam>
        /// <param name="type">Our derived type</param>
        /// <returns><c>true</c> if the current type derives from the specified type; otherwise <c>false></c></returns>
        public static bool Is<T>(this Type type)
        {
            return typeof(T).IsAssignableFrom(type);
        }

        /// <summary>
        /// Determines whether the current type derives from or implements the specified closed type. Is analog of the is operator.
        /// </summary>
        /// <param name="type">Our derived type</param>
        /// <param name="compareType">A type our current type may derive from. This can be an open generic, a class, or an interface</param>
        /// <returns><c>true</c> if the current type derives from the specified type; otherwise <c>false></c></returns>
        public static bool Is(this Type type, Type compareType)
        {
            if (compareType.IsGenericTypeDefinition)
            {
                return IsGenericOfOpenType(type,
                                           compareType);
            }

            return compareType.IsAssignableFrom(type);
        }

        /// <summary>
        /// Walks the base-class chain only, so an open generic interface is never matched here.
        /// </summary>
        private static bool IsGenericOfOpenType(this Type toCheck, Type rawGeneric)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var current = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (rawGeneric == current)
                {
                    return true;
                }

                toCheck = toCheck.BaseType;
            }

            return false;
        }

        public static bool IsNullableType(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static Type GetCoreType(this Type type)
        {
            if (IsNullableType(type))
            {
                type = type.GenericTypeArguments[0];
            }

            if (type.IsEnum)
            {
                return Enum.GetUnderlyingType(type);
            }

            return type;
        }

        /// <summary>
        /// Any value type counts, so user structs count as simple too; the explicit list mainly
        /// adds string.
        /// </summary>
        public static bool IsSimpleType(this Type type)
        {
            return type.IsValueType ||
                   type.IsPrimitive ||
                   new[]
                   {
                       typeof ( string ),
                       typeof ( decimal ),
                       typeof ( DateTime ),
                       typeof ( DateTimeOffset ),
                       typeof ( TimeSpan ),
                       typeof ( Guid )
                   }.Contains(type) ||
                   Convert.GetTypeCode(type) != TypeCode.Object;
        }
    }
}
