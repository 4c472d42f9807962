/*
 * Translates calls to .NET methods inside LINQ expression trees into SQL Server text fragments. A
 * static registry maps each MethodInfo to a delegate that receives the ExpressionToSql converter
 * and the call node. The static constructor fills this registry once with string, date,
 * collection, SqlMethods and Parse translations before any lookup happens. DecomposeMethod first
 * tries an exact MethodInfo match, then falls back to the generic method definition or to the
 * same-named method on the open generic declaring type. Most delegates call back into
 * ExpressionToSql to render their operands, so translation of nested calls is recursive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SqlGenerator.Extensions;
using SqlGenerator.TempTables;

namespace SqlGenerator.Expressions.MethodToSql
{
    public static class MethodExpressionDecomposer
    {
        /// <summary>
        /// Keyed by MethodInfo; generic methods are registered only by their definitions, such as
        /// Enumerable.Contains&lt;TSource&gt; and List&lt;T&gt;.Contains, and DecomposeMethod
        /// reaches them through its fallback.
        /// </summary>
        private static readonly Dictionary<MethodInfo, Func<ExpressionToSql, MethodCallExpression, string>> _decomposers =
            new Dictionary<MethodInfo, Func<ExpressionToSql, MethodCallExpression, string>>();

        /// <summary>
        /// A second registration for the same MethodInfo throws ArgumentException rather than
        /// replacing the first, so each method keeps exactly one translation.
        /// </summary>
        public static void RegisterDecomposer(MethodInfo methodInfo, Func<ExpressionToSql, MethodCallExpression, string> expression)
        {
            if (_decomposers.ContainsKey(methodInfo))
            {
                throw new ArgumentException("Decomposer already registered for method info " + methodInfo, "methodInfo");
            }

            _decomposers.Add(methodInfo, expression);
        }

        public static string DecomposeMethod(ExpressionToSql expressionToSql, MethodCallExpression expression)
        {
            var methodInfo = expression.Method;
            // An exact match on the called MethodInfo is tried first; the generic fallbacks below
            // run only when it misses.
            if (!_decomposers.ContainsKey(methodInfo))
            {
                var targetMethodInfo = methodInfo;
                // A generic call such as Enumerable.Contains<int> is reduced to its definition
                // Contains<TSource>, which is the key that was registered.
                if (targetMethodInfo.IsGenericMethod)
                {
                    targetMethodInfo = targetMethodInfo.GetGenericMethodDefinition();
                }
                else
                {
                    // For an instance method on a closed generic type, e.g.
                    // List<int>.Contains(int), the method with the same name and parameter count
                    // on List<T> is used; static calls have no Object, so this step is skipped for
                    // them.
                    var declaringType = expression.Object?.Type;
                    if (declaringType != null && declaringType.IsGenericType)
                    {
                        var genericTypeDefinition = declaringType.GetGenericTypeDefinition();
                        var genericMethods = genericTypeDefinition.GetMethods();
                        // SingleOrDefault throws if two overloads share the name and parameter
                        // count; when nothing matches, the original method is kept and the lookup
                        // below fails.
                        targetMethodInfo = genericMethods.SingleOrDefault(m => m.Name == targetMethodInfo.Name && m.GetParameters().Length == targetMethodInfo.GetParameters().Length) ?? targetMethodInfo;
                    }
                }

                if (_decomposers.ContainsKey(targetMethodInfo))
                {
                    return _decomposers[targetMethodInfo](expressionToSql, expression);
                }
                // If none of the three forms has a translation, ArgumentException is raised naming
                // the originally called method.
                throw new ArgumentException("Can't convert method " + methodInfo + " to SQL - no translation has been registered.", "expression");
            }
            return _decomposers[methodInfo](expressionToSql, expression);
        }

        /// <summary>
        /// Runs once before the class is first used, so every built-in translation exists before
        /// any outside call; an outside registration for one of these methods afterwards throws.
        /// </summary>
        static MethodExpressionDecomposer()
        {
            RegisterStringMethods();
            RegisterDateMethods();
            RegisterLinqAndCollectionMethods();
            RegisterSqlMethods();
            RegisterParseMethods();
        }

        private static void RegisterParseMethods()
        {
            // decimal.Parse(string) becomes a CAST to decimal(18,2), which fixes the scale at two
            // decimal places.
            RegisterDecomposer(typeof(decimal).GetMethod("Parse", new[]{ typeof (string) }), (sql, expression) =>
            {
                var rightExpression = expression.Arguments.Single();

                var right = sql.DecomposeExpression(rightExpression);
                return "CAST(" + right + " as decimal(18,2))";
            });
            RegisterDecomposer(typeof(int).GetMethod("Parse", new[] {typeof(string)}), (sql, expression) =>
            {
                var rightExpression = expression.Arguments.Single();

                var right = sql.DecomposeExpression(rightExpression);
                return "CAST(" + right + " as int)";
            });
        }

        private static void RegisterSqlMethods()
        {
            Type sqlMethodsType = typeof(SqlMethods);
            RegisterDecomposer(sqlMethodsType.GetMethod("Sum"), (expressionToSql, expression) =>
            {
                // Arguments[1] must be a quoted lambda, i.e. a UnaryExpression whose Operand is
                // the selector lambda.
                var sourceExpression = (UnaryExpression) expression.Arguments[1];
                // Arguments[0] is compiled and run in memory to obtain the ITable instance, so it
                // cannot depend on any lambda parameter of the surrounding query.
                var sourceTable = (ITable) Expression.Lambda(expression.Arguments[0]).Compile().DynamicInvoke();

                // The static overload taking a table is used instead of the current converter, so
                // the selector's columns resolve against sourceTable.
                var value = ExpressionToSql.DecomposeExpression((LambdaExpression) sourceExpression.Operand, sourceTable);

                return $"SUM({value})";
            });

            // Same pattern as Sum: the table comes from running Arguments[0] in memory, and the
            // selector becomes the ROW_NUMBER ordering.
            RegisterDecomposer(sqlMethodsType.GetMethod("RowNumber"), (expressionToSql, expression) =>
            {
                var sourceExpression = (UnaryExpression)expression.Arguments[1];
                var sourceTable = (ITable)Expression.Lambda(expression.Arguments[0]).Compile().DynamicInvoke();

                var value = ExpressionToSql.DecomposeExpression((LambdaExpression)sourceExpression.Operand, sourceTable);

                return $"ROW_NUMBER() OVER (ORDER BY {value})";
            });

            RegisterDecomposer(sqlMethodsType.GetMethod("ClosestDayFromDayOfWeek"), (expressionToSql, expression) =>
            {
                // The day argument is converted to int and 1 is added before rendering, so 0
                // becomes 1, matching the 1-based numbering compared with DATEPART(W, ...).
                var dayNumberExpression = Expression.Convert(expression.Arguments[1], typeof(int));
                var dayNumber = expressionToSql.DecomposeExpression(Expression.Add(dayNumberExpression, Expression.Constant(1)));
                var date = expressionToSql.DecomposeExpression(expression.Arguments[0]);

                // If the date already falls on that weekday, its date part is returned; otherwise
                // DATEDIFF counts days from an anchor of dayNumber - 2, integer division by 7
                // rounds down to whole weeks, and adding 7 moves one week further.
                var sql =
                    $"CASE WHEN DATEPART(W, {date}) = {dayNumber} THEN CONVERT(date, {date}) ELSE DATEADD(DAY, (DATEDIFF(DAY, {dayNumber} - 2, {date}) / 7) * 7 + 7, {dayNumber} - 2) END";

                return sql;
            });
        }

        private static void RegisterLinqAndCollectionMethods()
        {
            // Only the two-parameter Enumerable.Contains(source, value) is registered, not the
            // overload that takes a comparer.
            RegisterEnumerableContainsMethod(typeof(System.Linq.Enumerable).GetMethods());

            // This is the open List<T>.Contains, which is reached through the generic declaring
            // type fallback in DecomposeMethod.
            var lists = typeof(List<>).GetMethods()
                .Single(e => e.Name == "Contains" && e.GetParameters().Length == 1);

            RegisterDecomposer(lists, (expressionToSql, expression) =>
            {
                // Contains is an instance method here, so the list comes from Object rather than
                // from the arguments.
                var sourceArguments = expression.Object;
                var value = expression.Arguments[0];

                var values = sourceArguments;

                // The list is evaluated in memory, and each item's ToString is quoted into a
                // literal IN list. An empty list produces a predicate that is always false.
                var sourceArgumentObject = (IEnumerable)Expression.Lambda(values).Compile().DynamicInvoke();

                var valuesString = string.Join(",", sourceArgumentObject.Cast<object>()
                    .Select(o => o.ToString().InSingleQuotes()));

                if (valuesString.Length == 0)
                {
                    return "(1 = 0)";
                }

                // Example: a list holding 1 and 2 gives column IN ('1','2'); numbers are quoted
                // too, because each item is rendered through ToString.
                return $"{expressionToSql.DecomposeExpression(value)} IN ({valuesString})";
            });
        }

        /// <summary>
        /// Registers the translation for Enumerable.Contains and also hands back the same delegate
        /// to the caller.
        /// </summary>
        private static Func<ExpressionToSql, MethodCallExpression, string> RegisterEnumerableContainsMethod(MethodInfo[] enumerableMethods)
        {
            var enumerableContainsMethod = enumerableMethods.Single(e => e.Name == "Contains" && e.GetParameters().Length == 2);

            Func<ExpressionToSql, MethodCallExpression, string> enumerableContainsSql = (expressionToSql, expression) =>
            {
                // As an extension method, the source sequence is Arguments[0] and the value is
                // Arguments[1], unlike List.Contains, where the source is Object.
                var sourceArguments = expression.Arguments[0];
                var value = expression.Arguments[1];

                // The source is evaluated in memory just as in the List case, so it cannot depend
                // on lambda parameters.
                var sourceArgumentObject = (IEnumerable)Expression.Lambda(sourceArguments).Compile().DynamicInvoke();

                var valuesString = string.Join( ",", sourceArgumentObject.Cast<object>()
                    .Select(o => o.ToString().InSingleQuotes()));

                if (valuesString.Length == 0)
                {
                    return "(1 = 0)";
                }

                return $"{expressionToSql.DecomposeExpression(value)} IN ({valuesString})";
            };

            RegisterDecomposer(enumerableContainsMethod, enumerableContainsSql);

            return enumerableContainsSql;
        }

        private static void RegisterDateMethods()
        {
            // DATEADD takes the day count before the date, so date.AddDays(n) renders as
            // DATEADD(d, n, date); Arguments[0] holds n and Object holds the date.
            RegisterDecomposer(typeof(DateTime).GetMethod("AddDays", new[] { typeof(double) }), (expressionToSql, expression) =>
            {
                var dateExpression = expression.Arguments[0];
                return $"DATEADD(d, {expressionToSql.DecomposeExpression(dateExpression)}, {expressionToSql.DecomposeExpression(expression.Object)})";
            });
        }

        private static void RegisterStringMethods()
        {
            Type stringType = typeof(string);
            // The operand's SQL is emitted twice, so both an empty string and NULL satisfy the
            // predicate.
            RegisterDecomposer(stringType.GetMethod("IsNullOrEmpty", new[] { stringType }), (expressionToSql, expression) =>
            {
                var stringExpression = expression.Arguments.First();
                var sqlString = expressionToSql.DecomposeExpression(stringExpression);
                return $"({sqlString} = '' OR {sqlString} IS NULL)";
            });

            // Only the parameterless Trim is registered; trimming both ends is done by nesting
            // LTRIM inside RTRIM's result.
            RegisterDecomposer(stringType.GetMethod("Trim", Enumerable.Empty<Type>().ToArray()), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var value = expressionToSql.DecomposeExpression(sourceArguments);
                return $"LTRIM(RTRIM({value}))";
            });

            RegisterDecomposer(stringType.GetMethod("ToLower", Enumerable.Empty<Type>().ToArray()), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;

                return $"LOWER({expressionToSql.DecomposeExpression(sourceArguments)})";
            });

            RegisterDecomposer(stringType.GetMethod("ToUpper", Enumerable.Empty<Type>().ToArray()), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;

                return $"UPPER({expressionToSql.DecomposeExpression(sourceArguments)})";
            });

            // Only the two-argument overload is registered; start gets 1 added because SQL
            // SUBSTRING is 1-based, so Substring(2, 3) renders its start from 2 + 1, i.e. position
            // 3.
            RegisterDecomposer(stringType.GetMethod("Substring", new[] { typeof(int), typeof(int) }), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var left = expressionToSql.DecomposeExpression(sourceArguments);

                var start = expressionToSql.DecomposeExpression(Expression.Add(expression.Arguments.First(), Expression.Constant(1)));

                var length = expressionToSql.DecomposeExpression(expression.Arguments.Last());

                return $"SUBSTRING({left}, {start}, {length})";
            });

            RegisterDecomposer(stringType.GetMethod("Replace", new[] { stringType, stringType }), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var left = expressionToSql.DecomposeExpression(sourceArguments);

                var oldValue = expressionToSql.DecomposeExpression(expression.Arguments.First());

                var newValue = expressionToSql.DecomposeExpression(expression.Arguments.Last());

                return $"REPLACE({left}, {oldValue}, {newValue})";
            });

            // Contains, StartsWith and EndsWith build LIKE patterns by concatenating '%' in SQL
            // around whatever the argument renders to.
            RegisterDecomposer(stringType.GetMethod("Contains", new[] { stringType }), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var left = expressionToSql.DecomposeExpression(sourceArguments);

                var right = expressionToSql.DecomposeExpression(expression.Arguments.Single());

                return $"{left} LIKE '%' + {right} + '%'";
            });

            RegisterDecomposer(stringType.GetMethod("StartsWith", new[] { stringType }), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var left = expressionToSql.DecomposeExpression(sourceArguments);

                var right = expressionToSql.DecomposeExpression(expression.Arguments.Single());

                return $"{left} LIKE {right} + '%'";
            });

            RegisterDecomposer(stringType.GetMethod("EndsWith", new[] { stringType }), (expressionToSql, expression) =>
            {
                var sourceArguments = expression.Object;
                var left = expressionToSql.DecomposeExpression(sourceArguments);

                var right = expressionToSql.DecomposeExpression(expression.Arguments.Single());

                return $"{left} LIKE '%' + {right}";
            });

            // Only the two-string Concat is registered and maps to SQL +; other Concat overloads
            // have no translation.
            RegisterDecomposer(stringType.GetMethod("Concat", new[] { stringType, stringType }), (expressionToSql, expression) =>
            {
                var left = expressionToSql.DecomposeExpression(expression.Arguments[0]);
                var right = expressionToSql.DecomposeExpression(expression.Arguments[1]);

                return $"{left} + {right}";
            });
        }
    }
}
