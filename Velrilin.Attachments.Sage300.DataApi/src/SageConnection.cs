/*
 * Opens ODBC connections from a fixed connection string and reads table metadata from
 * TS_MODE_COLUMN_NAME and CTL_TS__SECTIONS through Dapper. GetSageColumns combines two sources:
 * the mode-table column list, flagged by WithRenamedColumns, and the column names the live table
 * actually reports. Renamed columns whose names collide with another column's default name are
 * given field-number suffixes. The list is then cut down to columns that exist in the table.
 * GetColumnFormat reads a column's sections and turns them into a mask and regex. The queries use
 * Dapper's ?name? pseudo-positional parameter syntax, which fits ODBC's positional placeholders.
 */
using System;
using System.Linq;
using Dapper;
using System.Data;
using System.Data.Odbc;
using GnetLogger;
using Polly;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SageConnection : ISageConnection
    {
        private readonly Int32 _organizationId;
        private readonly string _connectionString;

        public SageConnection(string connectionString, Int32 organizationId)
        {
            _connectionString = connectionString;
            _organizationId = organizationId;
        }

        public OdbcConnection GetConnection()
        {
            // The caller owns the returned open connection and must dispose it. Open throws if the
            // connection cannot be made.
            var connection = new OdbcConnection(_connectionString);
            connection.Open();
            return connection;
        }

        public OdbcConnection GetConnectionWithRetry(ILogger logger, int retryCount = 5)
        {
            var attempt = 0;
            // Only OdbcException is retried, with a fixed 10-second wait. With the default
            // retryCount of 5 there are up to six attempts and 50 seconds of waiting before the
            // last exception propagates.
            return Policy.Handle<OdbcException>()
                .WaitAndRetry(retryCount, retryAttempt => TimeSpan.FromSeconds(10))
                .Execute(() =>
                {
                    // The counter is captured by the lambda, so the first attempt logs nothing and
                    // the second logs "#2".
                    if (attempt++ >= 1) logger.Debug($"Connection attempt: #{attempt}");
                    return GetConnection();
                });
        }

        public List<SageColumn> GetSageColumns(IDbConnection connection, string tableName)
        {
            // Both lookups run on the caller's connection, which must already be open.
            var effectiveTableColumns = GetExistingTableColumns(connection, tableName);
            var tableModeColumns = GetTableModeColumns(connection, tableName);

            // Check for columns with duplicate screen names and fix it
            // If we don't do this, then moving renamed fields will take the first column with that name,
            // which might not be the right one
            foreach (var tableModeColumn in tableModeColumns)
            {
                // A column renamed away from its default may now carry a name that another column
                // uses as its default. Only the case where that other column still has its own
                // default name is resolved here.
                if (!tableModeColumn.DefaultName.Equals(tableModeColumn.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!tableModeColumns.Any(c => c.DefaultName.Equals(tableModeColumn.Name, StringComparison.InvariantCultureIgnoreCase)))
                        continue;

                    var targetOriginalColumn = tableModeColumns.FirstOrDefault(x => x.DefaultName.Equals(tableModeColumn.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (targetOriginalColumn == null)
                        continue;
                    if (!targetOriginalColumn.Name.Equals(targetOriginalColumn.DefaultName, StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    var originalColumnFieldNumber = GetTableModeFieldNumber(connection, tableName, targetOriginalColumn.DefaultName);
                    var renamedColumnFieldNumber = GetTableModeFieldNumber(connection, tableName, tableModeColumn.DefaultName);

                    // The column with the higher field number gets a "_<field number>" suffix, and
                    // ties go to the renamed column. Example: with field numbers 20 for the
                    // untouched column and 12 for the renamed one, the untouched column becomes
                    // DefaultName_20 and is excluded from custom-field moves. With 5 and 12
                    // instead, the renamed column becomes CustomName_12.
                    if (originalColumnFieldNumber > renamedColumnFieldNumber)
                    {
                        targetOriginalColumn.Name = $"{targetOriginalColumn.DefaultName}_{originalColumnFieldNumber}";
                        targetOriginalColumn.IsRenamed = true;
                        targetOriginalColumn.MoveIfRenamed = false;
                    }
                    else
                    {
                        tableModeColumn.Name = $"{tableModeColumn.CustomName}_{renamedColumnFieldNumber}";
                        tableModeColumn.IsRenamed = true;
                    }
                }
            }

            // A column survives only if its final Name matches, with exact case, a column reported
            // by the live table. A suffixed name is therefore kept only when the table has a
            // column of that name.
            return tableModeColumns.Where(c => effectiveTableColumns.Contains(c.Name)).ToList();
        }

        HashSet<string> GetExistingTableColumns(IDbConnection connection, string tableName)
        {
            var columns = new HashSet<string>();
            // SchemaOnly returns column metadata without reading rows. A null schema table leaves
            // the set empty.
            var selectQuery = $"SELECT TOP 1 * FROM {tableName}";
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = selectQuery;
                using (var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    using (DataTable dt = reader.GetSchemaTable())
                    {
                        if (dt != null)
                        {
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                columns.Add(dr.Field<string>("ColumnName"));
                            }
                        }
                    }
                }
            }

            return columns;
        }

        List<SageColumn> GetTableModeColumns(IDbConnection connection, string tableName)
        {
            var sql = @"SELECT DISTINCT 
                            StandardColumnName as Name, 
                            DefaultStandardColumnName as DefaultName, 
                            CustomColumnName as CustomName, 
                            Description as Description, 
                            IsPrimaryKeyColumn as IsKey
                        FROM TS_MODE_COLUMN_NAME 
                        WHERE StandardTableName = ?tableName?";
            // DISTINCT drops duplicate metadata rows, and Dapper maps the aliases onto SageColumn
            // properties. ToList forces the lazy rename flagging to run immediately.
            return connection.Query<SageColumn>(sql, new { tableName }).WithRenamedColumns().ToList();
        }

        int GetTableModeFieldNumber(IDbConnection connection, string tableName, string originalColumnName)
        {
            var sql = @"SELECT FieldNumber 
                        FROM TS_MODE_COLUMN_NAME 
                        WHERE StandardTableName = ?tableName? AND 
                        DefaultStandardColumnName = ?originalColumnName?";

            // Returns the FieldNumber from the first row matching the table and default column
            // name.
            return connection.ExecuteScalar<int>(sql, new { tableName, originalColumnName });
        }

        public bool GetColumnFormat(IDbConnection connection, string tableName, string columnName, out SageColumnFormat sageColumnFormat)
        {
            var sections = GetColumnSections(connection, tableName, columnName);
            // The out value is assigned before the early return so it is always set. False means
            // no section with positive length and position exists for the column.
            sageColumnFormat = new SageColumnFormat();

            if (sections.Count == 0) return false;

            sageColumnFormat = sections.ToSageFormat();

            return true;
        }

        private List<SageColumnSection> GetColumnSections(IDbConnection connection, string tableName, string columnName)
        {
            // Sections are linked to the column through its field code. Rows with a length or
            // section of zero or less are excluded, which keeps the '#' repeat count in
            // ToSageFormat non-negative.
            var sql = @"SELECT 
                        c.Section as Section,
                        c.Punctuation as Punctuation,
                        c.Length as Size,
                        c.Type as FieldType
                        FROM CTL_TS__SECTIONS c 
                        INNER JOIN TS_MODE_COLUMN_NAME t ON c.field_codeformat = t.fieldcode
                        WHERE t.StandardTableName = ?tableName? 
                        AND t.DefaultStandardColumnName = ?columnName? 
                        AND c.Length > 0
                        AND c.Section > 0";
            return connection.Query<SageColumnSection>(sql, new { tableName, columnName }).ToList();
        }
    }
}
