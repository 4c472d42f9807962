/*
 * Abstract transform base that stores a parent-side lambda and its source tables, leaving the
 * column name and SQL text to subclasses.
 */
using System.Linq.Expressions;
using SqlGenerator.Expressions;

namespace SqlGenerator.Transforms
{
    public abstract class ParentTransform : ITransform
    {
        /// <summary>
        /// No null checks are made; values are stored as given.
        /// </summary>
        protected ParentTransform(LambdaExpression parentExpression, ITable[] sourceTables)
        {
            ParentExpression = parentExpression;
            SourceTables = sourceTables;
        }

        public LambdaExpression ParentExpression { get; private set; }
        public ITable[] SourceTables { get; private set; }

        public abstract string ColumnName { get; }
        public abstract string SqlValue { get; }
    }
}
