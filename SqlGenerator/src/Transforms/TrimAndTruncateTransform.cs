/*
 * Trims spaces from both ends of a source column's SQL and keeps at most NumberOfCharacters
 * characters.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Transforms
{
    public class TrimAndTruncateTransform : Transform
    {
        public int NumberOfCharacters { get; private set; }

        public TrimAndTruncateTransform(LambdaExpression sourceExpression, LambdaExpression destinationTableColumnSelector, int numberOfCharacters, ITable[] sourceTables, ITable destinationTable) : base(destinationTable, destinationTableColumnSelector, sourceExpression, sourceTables)
        {
            NumberOfCharacters = numberOfCharacters;
        }

        /// <summary>
        /// Trimming runs before LEFT, so leading spaces don't use up the limit: '  abc' with 2
        /// gives 'ab'.
        /// </summary>
        public override string SqlValue => $"LEFT(LTRIM(RTRIM({base.SqlValue})), {NumberOfCharacters})";
    }
}
