/*
 * Translates a lambda that returns bool into a T-SQL condition, reusing the base translator and
 * changing only how member and unary nodes are written. The constructor first runs the base check
 * of parameters against tables and then rejects any lambda whose return type is not bool. Captured
 * values are written differently from the base: a bool becomes a 1 = 1 or 0 = 1 condition, null
 * comes back as a null string, and every other value, numbers included, becomes a quoted literal.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Dynamic;
using SqlGenerator.Expressions.MethodToSql;
using SqlGenerator.Extensions;

namespace SqlGenerator.Expressions
{
    public class PredicateExpressionToSql : ExpressionToSql
    {

        #region public static methods
        /// <summary>
        /// Entry point for predicates; as in the base class, tables must follow the order of the
        /// lambda's parameters.
        /// </summary>
        public static string DecomposePredicate(LambdaExpression predicate, params ITable[] tables)
        {
            PredicateExpressionToSql predicateExpressionToSql = new PredicateExpressionToSql(predicate, tables);
            return predicateExpressionToSql.GetSql();
        }

        public static string DecomposePredicate<TEntity>(
            ITable<TEntity> table,
            Expression<Func<TEntity, bool>> predicate) where TEntity : class
        {
            return DecomposePredicate(predicate, new ITable[] { table });
        }

        public static string DecomposePredicate<TEntity, TEntity2>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            Expression<Func<TEntity, TEntity2, bool>> predicate)
            where TEntity : class
            where TEntity2 : class
        {
            return DecomposePredicate(predicate, new ITable[]{ table, table2 });
        }

        public static string DecomposePredicate<TEntity, TEntity2, TEntity3>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            Expression<Func<TEntity, TEntity2, TEntity3, bool>> predicate)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
        {
            return DecomposePredicate(predicate, new ITable[] { table, table2, table3 });
        }

        public static string DecomposePredicate<TEntity, TEntity2, TEntity3, TEntity4>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            ITable<TEntity4> table4,
            Expression<Func<TEntity, TEntity2, TEntity3, TEntity4, bool>> predicate)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
            where TEntity4 : class
        {
            return DecomposePredicate(predicate, new ITable[] { table, table2, table3, table4 });
        }
        public static string DecomposePredicate<TEntity, TEntity2, TEntity3, TEntity4, TEntity5>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            ITable<TEntity4> table4,
            ITable<TEntity5> table5,
            Expression<Func<TEntity, TEntity2, TEntity3, TEntity4, TEntity5, bool>> predicate)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
            where TEntity4 : class
            where TEntity5 : class
        {
            return DecomposePredicate(predicate, new ITable[] { table, table2, table3, table4, table5 });
        }

        #endregion public static methods

        #region ctor

        protected PredicateExpressionToSql(LambdaExpression lambdaExpression, params ITable[] tables) : base(lambdaExpression, tables)
        {
            // Runs after the base constructor has already validated parameters against tables, so
            // a table mismatch is reported before a wrong return type.
            if(lambdaExpression.ReturnType != typeof(bool))
            {
                throw new ArgumentException("Lambda expression provided is not a true predicate, ie does not return bool", nameof(lambdaExpression));
            }
        }

        #endregion ctor

        #region overrides

        protected override string DecomposeMemberExpression(MemberExpression expression)
        {
            if (expression.Member == StringMembers.StringLengthPropertyInfo)
            {
                return $"LEN({DecomposeExpression(expression.Expression)})";
            }
            else
            {
                ParameterExpression parameterExpression = GetParameterExpression(expression);

                if(parameterExpression == null)
                {
                    // The member has no parameter at its root, so its current value is read now by
                    // compiling and running it.
                    object val = Expression.Lambda(expression).Compile().DynamicInvoke();
                    if(val is bool)
                    {
                        // WHERE 1 = 1 is a valid expression
                        return $"{((bool)val ? "1" : "0")} = 1";
                    }
                    if (val is DateTime dateTime)
                    {
                        return ToSqlStringLiteral(dateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    // variable is passed in, so it is not a member of the table
                    return val == null ? null : ToSqlStringLiteral(Convert.ToString(val, CultureInfo.InvariantCulture));
                }

                // if the rhs of the predicate doesn't depend on the table, it may be passed in
                // for example PredicateExpressionToSql.DecomposePredicate(movieTable, v => v.MovieID == foobar.MovieID);
                ITable table = GetTableForParameterExpression(parameterExpression);
                return $"{table.TableAlias.InBrackets()}.{table.GetColumnName(expression.GetPropertyAccessor()).InBrackets()}";
            }
        }
        
        /// <summary>
        /// Overrides the base so that Not over a non-column operand becomes SQL NOT rather than a
        /// CASE flip.
        /// </summary>
        protected override string DecomposeUnaryExpression(UnaryExpression unaryExpression)
        {
            Expression expression = unaryExpression.Operand;
            string decomposed = this.DecomposeExpression(expression);

            // Unlike the base class, Not over anything that is not a table column is emitted as
            // SQL NOT, because the operand is already a predicate such as a comparison.
            bool isNodeTypeNot = unaryExpression.NodeType == ExpressionType.Not;

            // if not is present, for a member expression
            if (isNodeTypeNot && expression is MemberExpression && GetParameterExpression((MemberExpression)expression) != null)
            {
                // Not over a table column, such as a bit column, flips its value with CASE as the
                // base class does, because the column is a value rather than a condition.
                return $"CASE WHEN {decomposed} = 1 THEN 0 ELSE 1 END";
            }
            // for example WHERE NOT(TRIM(Column.Name) = 'Foobar')
            else if (isNodeTypeNot)
            {
                // No parentheses are added here; a comparison operand already arrives wrapped by
                // the base binary handler, e.g. NOT (col = 'x').
                return $"NOT {decomposed}";
            }
            else if (unaryExpression.NodeType == ExpressionType.Negate || unaryExpression.NodeType == ExpressionType.NegateChecked)
            {
                return $"(-({decomposed}))";
            }
            else
            {
                return decomposed;
            }

        }
        #endregion overrides

        /// <summary>
        /// A private copy of the base helper, which is private and so not reachable from here; it
        /// doubles single quotes the same way.
        /// </summary>
        private static string ToSqlStringLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
