/*
 * Supplies a CASE THEN branch whose result is a column expression over one source table, converted
 * to SQL by ExpressionToSql each time SqlValue is read.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Expressions;

namespace SqlGenerator.Transforms.CaseStatements
{
    /// <summary>
    /// Represents a case when/then where then is a column
    /// </summary>
    public class CaseColumnValue<TSource> : ICaseThenValue
        where TSource : class
    {
        public ITable<TSource> Table { get; private set; }

        public Expression<Func<TSource, object>> OtherSourceExpression { get; private set; }

        /// <summary>
        /// Both arguments are stored as given, without null checks.
        /// </summary>
        public CaseColumnValue(ITable<TSource> table, Expression<Func<TSource, object>> otherSourceExpression)
        {
            Table = table;
            OtherSourceExpression = otherSourceExpression;
        }

        public string SqlValue
        {
            get
            {
                return ExpressionToSql.DecomposeExpression(Table,
                                                           OtherSourceExpression);
            }
        }
    }
}
