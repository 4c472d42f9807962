/*
 * Cuts a source column's SQL value down to its first NumberOfCharacters characters with LEFT,
 * without trimming.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Transforms
{
    public class TruncateTransform : Transform
    {
        public int NumberOfCharacters { get; private set; }

        public TruncateTransform(LambdaExpression sourceExpression, LambdaExpression destinationTableColumnSelector, int numberOfCharacters, ITable[] sourceTables, ITable destinationTable) : base(destinationTable, destinationTableColumnSelector, sourceExpression, sourceTables)
        {
            NumberOfCharacters = numberOfCharacters;
        }

        /// <summary>
        /// 'abcdef' with 3 gives 'abc'; leading spaces count toward the limit.
        /// </summary>
        public override string SqlValue => $"LEFT({base.SqlValue}, {NumberOfCharacters})";
    }
}
