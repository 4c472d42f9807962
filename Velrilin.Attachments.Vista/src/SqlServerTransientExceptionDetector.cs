/*
 * Decides which database exceptions the retry policy in DapperExtensions treats as transient. The
 * SqlException check looks only at the number of the first error in the exception's collection;
 * the Win32Exception check looks at its native error code. Each returns true only for the numbers
 * listed in its switch.
 */
using System.Data.SqlClient;
using System.ComponentModel;

namespace Velrilin.Attachments.Vista
{
    public static class SqlServerTransientExceptionDetector
    {
        public static bool ShouldRetryOn(SqlException ex)
        {
            foreach (SqlError error in ex.Errors)
            {
                // Both branches return, so only the first SqlError decides; an empty collection
                // falls through to the final false.
                switch (error.Number)
                {
                    // reference: https://docs.microsoft.com/en-us/azure/sql-database/sql-database-develop-error-messages
                    case 20:
                    case 64:
                    case 121:
                    case 233:
                    case 1205:
                    case 10053:
                    case 10054:
                    case 10060:
                    case 11001:
                    case 40197:
                    case 40501:
                    case 40613:
                    case 41302:
                    case 41305:
                        return true;

                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// This is reached through OrInner, so it sees a Win32Exception nested inside another
        /// exception.
        /// </summary>
        public static bool ShouldRetryOn(Win32Exception ex)
        {
            int errorCode = ex.NativeErrorCode;
            switch (errorCode)
            {
                case 258:
                case 289:
                    return true;

                default:
                    return false;
            }
        }
    }
}
