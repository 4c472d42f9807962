/*
 * Opens ODBC connections, either directly or with retries, lists a table's columns with their
 * rename state, and looks up a column's formatted-code mask and pattern.
 */
using System.Data;
using System.Data.Odbc;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public interface ISageConnection
    {
        OdbcConnection GetConnection();
        OdbcConnection GetConnectionWithRetry(GnetLogger.ILogger logger, int retryCount = 5);
        List<SageColumn> GetSageColumns(IDbConnection connection, string tableName);
        bool GetColumnFormat(IDbConnection connection, string tableName, string columnName, out SageColumnFormat sageColumnFormat);
    }
}
