/*
 * Builds a SQL test that is true when a value differs from a destination column, treating NULL as
 * an ordinary value.
 */
using SqlGenerator.Extensions;

namespace SqlGenerator
{
    public class ValueCompareStatement
    {
        public string Value { get; private set; }
        public string DestinationColumn { get; private set; }

        public string ValueCompareSql
        {
            get
            {
                // The pairs 1 vs 2, 1 vs NULL and NULL vs 2 all give a non-null result, so the
                // test is true; 1 vs 1 and NULL vs NULL give NULL, so it is false.
                return $"ISNULL(NULLIF({Value}, {DestinationColumn}), NULLIF({DestinationColumn}, {Value})) IS NOT NULL";
            }
        }

        public ValueCompareStatement(string value, string destinationColumn)
        {
            Value = value;
            DestinationColumn = destinationColumn;
        }
    }
}
