/*
 * Turns a Rule into a compiled predicate by building an expression tree over a parameter of type
 * T. The named member is read, the target value is converted to the member's non-nullable type,
 * and the operator picks either a membership test against a list or a single comparison. Each call
 * builds and compiles a new delegate, so callers that reuse a rule should keep the returned one.
 */
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;

namespace PriviNia.Core.RuleEngine
{
    /// <summary>
    /// Compiles a <see cref="Rule"/> into a predicate on T. The target value is converted to the
    /// member's type, so "5" can be compared with an int member.
    /// </summary>
    public class RuleEngine
    {
        public Func<T, bool> CompileRule<T>(Rule rule)
        {
            var parameter = Expression.Parameter(typeof(T));
            var member = Expression.PropertyOrField(parameter, rule.MemberName);
            var memberType = Nullable.GetUnderlyingType(member.Type) ?? member.Type;

            Expression body;
            if (rule.Operator == Operator.FoundIn || rule.Operator == Operator.NotFoundIn)
            {
                // The member value is looked for among the target values, each converted to the
                // member's type.
                var values = ((IEnumerable) rule.TargetValue).Cast<object>().Select(v => ConvertTo(v, memberType)).ToList();
                // Contains compares boxed values with default equality, so a boxed int 5 matches
                // only another boxed int 5. That is why each target value is converted first.
                var contains = Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), new[] { typeof(object) },
                    Expression.Constant(values), Expression.Convert(member, typeof(object)));
                body = rule.Operator == Operator.FoundIn ? contains : Expression.Not(contains);
            }
            else
            {
                // The constant takes the member's own type, so for an int? member a converted 5
                // becomes an int? constant. For example, ("Value", GreaterThan, "5") compiles to x
                // => x.Value > 5.
                var target = Expression.Constant(ConvertTo(rule.TargetValue, memberType), member.Type);
                switch (rule.Operator)
                {
                    case Operator.Equal: body = Expression.Equal(member, target); break;
                    case Operator.NotEqual: body = Expression.NotEqual(member, target); break;
                    case Operator.GreaterThan: body = Expression.GreaterThan(member, target); break;
                    case Operator.LessThan: body = Expression.LessThan(member, target); break;
                    case Operator.GreaterThanOrEqual: body = Expression.GreaterThanOrEqual(member, target); break;
                    case Operator.LessThanOrEqual: body = Expression.LessThanOrEqual(member, target); break;
                    default: throw new ArgumentOutOfRangeException(nameof(rule), rule.Operator, "Unknown operator.");
                }
            }

            return Expression.Lambda<Func<T, bool>>(body, parameter).Compile();
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            // Enums are parsed from the value's text; other types go through Convert.ChangeType,
            // e.g. "5" to int.
            return type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type);
        }
    }
}
