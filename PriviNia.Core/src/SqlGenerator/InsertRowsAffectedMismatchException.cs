/*
 * Raised when an insert affects more rows than the expected maximum, with both counts in the
 * message, or with a custom message plus optional SQL.
 */
namespace PriviNia.Core.SqlGenerator
{
    public class InsertRowsAffectedMismatchException : SqlGeneratorException
    {
        public InsertRowsAffectedMismatchException(int maxExpected, int actual) : base($"There was a mismatch between the number of rows inserted and the maximum number " +
            $"of rows that should be inserted. Max number: {maxExpected}. Actual: {actual}"
        )
        { }

        public InsertRowsAffectedMismatchException(string message, string sql = null) : base(message, sql) { }
    }
}
