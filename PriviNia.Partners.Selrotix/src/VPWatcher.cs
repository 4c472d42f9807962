/*
 * Records inserts and updates on source tables in a monitor table for one organization, then reads
 * them back for processing. Setup creates the monitor table and, for each source table, a trigger
 * that adds a row with the source row's KeyID, the table name, the current UTC time and a company
 * value. Each read first deletes rows from other companies, then keeps only the newest row per key
 * and source table. After a record is handled, RemoveWatchRecordFromTable deletes its rows up to
 * that record's timestamp. The triggers check that the monitor table exists, so they do nothing
 * until CreateMonitorTableIfNotExists has run.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using GnetLogger;

namespace PriviNia.Partners.Selrotix
{
    public class VPWatcher
    {
        #region STATIC
        /// <summary>
        /// Joined with the organization id to build TableName.
        /// </summary>
        private const string TableNameBase = "VelrilinOrg";
        #endregion

        #region FIELDS
        private readonly ViewpointSqlHelper Helper;
        /// <summary>
        /// Company number this watcher keeps; each read deletes monitor rows with any other Company
        /// value.
        /// </summary>
        private readonly int Company;
        #endregion

        #region PROPERTIES
        public int OrganizationId { get; set; }
        public string TableName { get; set; }
        public ILogger log { get; set; }
        #endregion

        #region CONSTRUCTORS
        public VPWatcher(int organizationId, ViewpointSqlHelper helper, int company, ILogger log)
        {
            this.OrganizationId = organizationId;
            // For example, organization 42 gives the table name "VelrilinOrg42", and every SQL
            // statement and trigger name here is built from it.
            this.TableName = TableNameBase + organizationId;
            // A null logger is replaced by one created for this type.
            this.log = log ?? new Logger(typeof(VPWatcher));
            this.Helper = helper;
            this.Company = company;
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Looks at the table used to monitor changes and returns a list of
        /// records that were created
        /// </summary>
        /// <returns></returns>
        public List<WatchRecord> ReadFromMonitorTable(SqlConnection conn)
        {
            var returnValue = new List<WatchRecord>();
            // The purge runs before the SELECT, so rows from other companies are deleted from the
            // table and not just skipped.
            this.RemoveWrongCompanyRecordsFromTable(conn);
            using (var cmd = new SqlCommand($"SELECT * FROM {this.TableName}", conn))
            {
                if (conn.State != System.Data.ConnectionState.Open)
                {
                    conn.Open();
                }
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            var record = new WatchRecord();
                            // These direct casts need non-null BIGINT and DateTime values; a NULL
                            // in either column raises InvalidCastException and ends the read.
                            record.KeyId = (long)reader["KeyId"];
                            record.CreatedUtc = (DateTime)reader["CreatedUtc"];
                            record.SourceTable = reader["SourceTable"].ToString();
                            record.Company = DBConv.FromDBTinyInt(reader["Company"]);
                            returnValue.Add(record);
                        }
                    }
                }
            }
            // Collapses repeated changes to the same row into one record, the newest.
            return this.GetListOfNewestOnly(returnValue);
        }

        public void RemoveWatchRecordFromTable(WatchRecord record, SqlConnection connection)
        {
            // The "<=" cutoff deletes every row for this key and table up to the handled
            // timestamp. For example, if rows at 10:00 and 10:05 were read, the 10:05 record
            // deletes both, and a 10:07 row added meanwhile stays for the next read.
            var cmd = new SqlCommand($"DELETE FROM {this.TableName} WHERE KeyId = @keyId AND SourceTable = @sourceTable AND CreatedUtc <= @createdUtc", connection);
            try
            {
                cmd.Parameters.AddWithValue("@keyId", record.KeyId);
                cmd.Parameters.AddWithValue("@sourceTable", (object)record.SourceTable ?? DBNull.Value);
                // The triggers store GETUTCDATE(), so the cutoff is sent in UTC; a value read from
                // the table has no kind and is already UTC, so it is only marked as such.
                cmd.Parameters.AddWithValue("@createdUtc",
                    record.CreatedUtc.Kind == DateTimeKind.Unspecified
                        ? DateTime.SpecifyKind(record.CreatedUtc, DateTimeKind.Utc)
                        : record.CreatedUtc.ToUniversalTime());
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }
                int retValue = cmd.ExecuteNonQuery();
                // ExecuteNonQuery returns the number of deleted rows; a log line is written only
                // when at least one was removed.
                if (retValue > 0)
                {
                    this.log.Debug($"Removed {retValue} records from Watcher table '{this.TableName}' with query '{cmd.CommandText}'");
                }
            }
            finally
            {
                // The command is disposed even when the delete throws; the connection belongs to
                // the caller and stays open.
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Insures that a table exists that Watches for inserts on specific tables
        /// and records them in the Monitoring Table
        /// </summary>
        public void CreateMonitorTableIfNotExists(SqlConnection connection = null)
        {
            // Both branches run the same check and CREATE; with no connection given, the existence
            // check gets null and the table is created over a new connection from Helper. The four
            // columns match what the triggers insert and what ReadFromMonitorTable reads.
            if (connection == null)
            {
                if (!this.Helper.TableExists(this.TableName, null))
                {
                    this.log.Debug($"Creating Monitor table with name '{this.TableName}'");
                    this.Helper.ExecuteInsertString(
                        $"CREATE TABLE {this.TableName} (\t[KeyId] BIGINT, [SourceTable] varchar(MAX), [Company] tinyint, [CreatedUtc] DateTime)",
                        this.Helper.CreateNewConnection()
                        );
                }
                else
                {
                    this.log.Debug($"Monitor Table with name '{this.TableName}' already exists");
                }
            }
            else
            {
                if (!this.Helper.TableExists(this.TableName, connection))
                {
                    this.log.Debug($"Creating Monitor table with name '{this.TableName}'");
                    this.Helper.ExecuteInsertString(
                        $"CREATE TABLE {this.TableName} (\t[KeyId] BIGINT, [SourceTable] varchar(MAX), [Company] tinyint, [CreatedUtc] DateTime)",
                        connection
                        );
                }
                else
                {
                    this.log.Debug($"Monitor Table with name '{this.TableName}' already exists");
                }
            }
        }

        public string GetTriggerName(string sourceTableName)
        {
            // For example, source table "JCJM" gives "VelrilinOrg42JCJMui", so each organization
            // has its own trigger on a shared source table.
            return $"{this.TableName}{sourceTableName}ui";
        }

        /// <summary>
        /// Return the SQL script used to create a trigger on a Viewpoint table
        /// that creates a record in the Watch table
        /// </summary>
        /// <returns></returns>
        public string BuildSqlTriggerCreateScript(string sourceTableName, string companyFieldName)
        {
            // The trigger fires after INSERT and UPDATE and adds one monitor row per row in
            // INSERTED, so a multi-row statement adds several rows. The source table must have a
            // KeyID column, and companyFieldName is inserted as written, read from INSERTED. The
            // OBJECT_ID guard means writes to the source table still succeed when the monitor
            // table is missing.
            return $"-- =============================================\r\n" +
                   $"-- Author:\t\tPelveDex\r\n" +
                   $"-- Create date: 2015/07/20\r\n" +
                   $"-- Description:\tUsed by Velrilin real-time upload. Saves record of inserts/updates from this table to {this.TableName}. \r\n" +
                   $"-- =============================================\r\n" +
                   $"CREATE TRIGGER {this.GetTriggerName(sourceTableName)} ON  dbo.{sourceTableName}\r\n" +
                   $"   AFTER INSERT, UPDATE AS \r\n" +
                   $"BEGIN \r\n" +
                   $"\tSET NOCOUNT ON;\r\n" +
                   $"\tIF (SELECT OBJECT_ID(N'{this.TableName}', N'U')) IS NOT NULL --Only if the Velrilin monitoring table exists\r\n" +
                   $"\t\tBEGIN\r\n" +
                   $"\t\t\tINSERT INTO {this.TableName}(KeyId, SourceTable, CreatedUtc, Company)\r\n" +
                   $"\t\t\tSELECT I.KeyID AS KeyID, '{sourceTableName}' AS SourceTable, GETUTCDATE() AS CreatedUtc, {companyFieldName} AS Company FROM INSERTED AS I\r\n" +
                   $"\t\tEND\r\n" +
                   $"END";
        }

        public void CreateTriggerIfNotExists(string sourceTableName, string companyFieldName, SqlConnection connection)
        {
            var triggerName = this.GetTriggerName(sourceTableName);
            // Only the trigger name is checked; a trigger with that name is left unchanged even if
            // its script differs.
            if (!this.Helper.TriggerExists(triggerName, connection))
            {
                this.log.Debug($"Trigger '{triggerName}' not found on table '{sourceTableName}'. Creating.");
                string script = this.BuildSqlTriggerCreateScript(sourceTableName, companyFieldName);
                this.Helper.ExecuteInsertString(script, connection);
            }
        }
        #endregion

        #region HELPERS
        private void RemoveWrongCompanyRecordsFromTable(SqlConnection connection)
        {
            // Company is an int, so it is placed directly in the SQL text.
            using (var cmd = new SqlCommand($"DELETE FROM {this.TableName} WHERE Company <> {this.Company}", connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }
                int retValue = cmd.ExecuteNonQuery();
                if (retValue > 0)
                {
                    this.log.Debug($"Removed {retValue} records from Watcher table '{this.TableName}' that were not from company {this.Company}");
                }
            }
        }

        private List<WatchRecord> GetListOfNewestOnly(List<WatchRecord> records)
        {
            // Null or empty input gives a new empty list.
            if (records == null || !records.Any()) return new List<WatchRecord>();
            // Also drops other companies in memory, in case rows were added between the purge and
            // the SELECT.
            records.RemoveAll(r => r.Company != this.Company);
            // Groups by KeyId and SourceTable and keeps the row with the latest CreatedUtc. For
            // example, rows (5, "JCJM") at 10:00 and 10:05 become one record at 10:05; on equal
            // times the first row read is kept.
            return records
                    .GroupBy(x => new { x.KeyId, x.SourceTable })
                    .Select(distinctRecord => new { distinctRecord, maxTime = distinctRecord.Max(s => s.CreatedUtc) })
                    .Select(a => a.distinctRecord.First(r => r.CreatedUtc == a.maxTime))
                    .ToList();
        }
        #endregion

    }
}
