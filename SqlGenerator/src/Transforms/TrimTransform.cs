/*
 * Wraps a source column's SQL in LTRIM(RTRIM(...)) to drop leading and trailing spaces.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Transforms
{
    public class TrimTransform : Transform
    {
        /// <summary>
        /// Takes no extra arguments; everything is passed to the base Transform.
        /// </summary>
        public TrimTransform(LambdaExpression sourceExpression, LambdaExpression destinationTableColumnSelector, ITable[] sourceTables, ITable destinationTable) : base(destinationTable, destinationTableColumnSelector, sourceExpression, sourceTables)
        {
        }

        public override string SqlValue => $"LTRIM(RTRIM({base.SqlValue}))";
    }
}
