/*
 * Guard helpers that the library calls to reject bad arguments early. Each helper throws at once
 * instead of returning a status. Null and empty checks raise the standard argument exceptions. The
 * expression checks raise InvalidExpressionTypeException and run the null check first, so a null
 * lambda surfaces as ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;

namespace SqlGenerator
{
    internal static class Contracts
    {
        internal static void EnsureNotNull(object prm)
        {
            if (prm == null) 
            {
                // The reported parameter name is always the literal "prm", not the caller's own
                // argument name.
                throw new ArgumentNullException("prm");
            }
        }

        internal static void EnsureIsNot<T>(object prm, string message = null)
        {
            EnsureNotNull(prm);

            if (prm is T)
            {
                throw new ArgumentException(message ?? "Parameter must not be null", "prm");
            }
        }

        internal static void EnsureDirectExpressionIsValid<T, U>(Expression<Func<T, U>> expression)
        {
            EnsureNotNull(expression);
            EnsureIsNot<ParameterExpression>(expression, "The provided expression is returning its own parameter - must return a property");
            // A null from GetPropertyAccessor counts as the lambda body not being a member or
            // unary access, such as x => x.Name or the boxing x => (object)x.Id.
            if (expression.GetPropertyAccessor() == null) throw new InvalidExpressionTypeException("Expression given must be of type Member or Unary expression");
        }

        /// <summary>
        /// This is the non-generic twin of EnsureDirectExpressionIsValid, for callers that hold
        /// only a LambdaExpression; it runs the same checks.
        /// </summary>
        internal static void EnsureIsValidDirectExpression(LambdaExpression expression)
        {
            EnsureNotNull(expression);
            EnsureIsNot<ParameterExpression>(expression, "The provided expression is returning its own parameter - must return a property");
            if (expression.GetPropertyAccessor() == null) throw new InvalidExpressionTypeException("Expression given must be of type Member or Unary expression");
        }

        internal static void EnsureIsPredicate(LambdaExpression expression)
        {
            // Only an exact bool return passes, so a lambda returning bool? is rejected.
            if (expression.ReturnType != typeof(bool))
            {
                throw new InvalidExpressionTypeException("Expression must be a predicate, ie a lambda that returns bool");
            }
        }

        internal static void EnsureNotNullOrEmpty(string prm)
        {
            if (string.IsNullOrEmpty(prm))
            {
                throw new ArgumentException("Argument cannot be null or empty", "prm");
            }
        }

        internal static void EnsureNotNullOrEmptySet<T>(IEnumerable<T> enumerable)
        {
            EnsureNotNull(enumerable);
            // Any() pulls at most one element, so a lazy sequence is only partly enumerated here.
            if (!enumerable.Any()) throw new ArgumentException("Argument cannot be null or contain no elements", "enumerable");
        }
    }
}
