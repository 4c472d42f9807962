/*
 * Abstract transform whose target column is chosen by a lambda over the destination entity, while
 * subclasses supply the SQL value. The lambda is validated on construction, and the column name is
 * resolved through the destination table on each access.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.Transforms
{
    public abstract class ChildTransform<TDestination> : ITransform
    {
        protected ChildTransform(Expression<Func<TDestination, object>> childExpression, ITable destinationTable)
        {
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            ChildExpression = childExpression;
            DestinationTable = destinationTable;
        }

        public Expression<Func<TDestination, object>> ChildExpression { get; private set; }
        public ITable DestinationTable { get; private set; }

        public virtual string ColumnName => DestinationTable.GetColumnName(ChildExpression.GetPropertyAccessor());

        public abstract string SqlValue { get; }

        public override string ToString()
        {
            return SqlValue;
        }
    }
}
