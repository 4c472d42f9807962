/*
 * Wraps a source column's SQL in a CASE that turns an empty string into NULL and keeps every other
 * value.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Transforms
{
    public class NullIfEmptyStringElseValueTransform : Transform
    {
        public NullIfEmptyStringElseValueTransform(LambdaExpression sourceExpression, LambdaExpression destinationTableColumnSelector, ITable[] sourceTables, ITable destinationTable) : base(destinationTable, destinationTableColumnSelector, sourceExpression, sourceTables)
        {
        }

        /// <summary>
        /// The base expression is emitted twice, once in the test and once in the ELSE branch.
        /// </summary>
        public override string SqlValue => $"CASE WHEN {base.SqlValue} = '' THEN NULL ELSE {base.SqlValue} END";
    }
}
