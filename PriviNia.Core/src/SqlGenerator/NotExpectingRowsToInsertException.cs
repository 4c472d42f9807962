/*
 * Raised when an insert that should add no rows added some, reporting the count or a custom
 * message, plus optional SQL.
 */
namespace PriviNia.Core.SqlGenerator
{
    public class NotExpectingRowsToInsertException : SqlGeneratorException
    {
        public NotExpectingRowsToInsertException(string message, string sql = null): base(message, sql)
        {
        }

        public NotExpectingRowsToInsertException(int actual, string sql = null)
            :base($"The insert SQL ran successfully, but we did not expect to insert any rows. Actual: {actual}.", sql)
        {
        }
    }
}
