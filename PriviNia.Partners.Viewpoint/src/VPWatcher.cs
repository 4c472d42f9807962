/*
 * Maintains a per-organization monitor table in the Viewpoint database, which SQL triggers fill
 * with the key, source table, company and UTC time of each inserted or updated row, and reads and
 * clears that table. Setup goes through CreateMonitorTableIfNotExists and
 * CreateTriggerIfNotExists, which builds its script from BuildSqlTriggerCreateScript and
 * GetTriggerName. ReadFromMonitorTable first deletes rows for other companies, then collapses the
 * rest to the newest entry per key and source table. After a caller handles a record,
 * RemoveWatchRecordFromTable deletes it together with any older duplicates. Every statement
 * targets TableName, which the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using PriviNia.Partners.Viewpoint.Models;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint
{
    public class VPWatcher
    {
        public int OrganizationId { get; set; }

        public string TableName { get; set; }

        public ILogger log { get; set; }

        private const string TableNameBase = "VelrilinOrg";

        private readonly ViewpointSqlHelper Helper;
        /// <summary>
        /// Company number kept by this watcher; monitor rows with any other Company value are
        /// deleted from the table and dropped from read results.
        /// </summary>
        private readonly int Company;

        public VPWatcher(int organizationId, ViewpointSqlHelper helper, int company, ILogger log)
        {
            OrganizationId = organizationId;
            // Table name is the base plus the organization id, e.g. organization 42 gives
            // "VelrilinOrg42"; trigger names are built from it too.
            TableName = TableNameBase + organizationId.ToString();
            // Falls back to a logger of its own when none is passed, so log is never null after
            // construction.
            this.log = log ?? new Logger(typeof (VPWatcher));
            Helper = helper;
            Company = company;
        }

        /// <summary>
        /// Returns at most one record per KeyId and SourceTable pair, the newest, after first
        /// purging other companies' rows from the table. Opens the connection if it is closed and
        /// leaves it open; the caller owns and disposes it.
        /// </summary>
        public List<WatchRecord> ReadFromMonitorTable(SqlConnection conn)
        {
            List<WatchRecord> records = new List<WatchRecord>();
            // Runs before the SELECT and opens the connection if needed, so the read below
            // normally sees only this company's rows.
            RemoveWrongCompanyRecordsFromTable(conn);

            using (var query = new SqlCommand($"SELECT * FROM {TableName}", conn))
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                using (var reader = query.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            WatchRecord record = new WatchRecord();
                            // These casts assume the column types made in
                            // CreateMonitorTableIfNotExists, BIGINT for the key and DateTime for
                            // the time; a NULL in either column makes the cast throw.
                            record.KeyId = (long) reader["KeyId"];
                            record.CreatedUtc = (DateTime) reader["CreatedUtc"];
                            record.SourceTable = reader["SourceTable"].ToString();
                            record.Company = DBConv.FromDBTinyInt(reader["Company"]);
                            records.Add(record);
                        }
                    }
                }
            }
            return GetListOfNewestOnly(records);
        }

        /// <summary>
        /// Deletes the monitor rows for this record's key and source table whose time is at or
        /// before the record's, so rows a trigger wrote after the read remain for the next pass.
        /// Example: rows at 10:00 and 10:05, read as one record at 10:05, are both deleted, while a
        /// later 10:06 row stays.
        /// </summary>
        public void RemoveWatchRecordFromTable(WatchRecord record, SqlConnection connection)
        {
            var query =
                new SqlCommand(
                    $"DELETE FROM {TableName} WHERE KeyId = @KeyId AND SourceTable = @SourceTable AND CreatedUtc <= @CreatedUtc",
                    connection);
            query.Parameters.AddWithValue("@KeyId", record.KeyId);
            query.Parameters.AddWithValue("@SourceTable", record.SourceTable);
            // Values read back from a SQL datetime column have Kind Unspecified, so those are
            // taken as already UTC; values of any other Kind are converted to UTC first.
            query.Parameters.AddWithValue("@CreatedUtc",
                record.CreatedUtc.Kind == DateTimeKind.Unspecified
                    ? DateTime.SpecifyKind(record.CreatedUtc, DateTimeKind.Utc)
                    : record.CreatedUtc.ToUniversalTime());

            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                int result = query.ExecuteNonQuery();

                if (result > 0)
                {
                    log.Debug($"Removed {result} records from Watcher table '{TableName}' with query '{query.CommandText}'");
                }
            }
            finally
            {
                // Only the command is disposed; the connection stays open for the caller to reuse
                // across several deletes.
                query?.Dispose();
            }
        }

        /// <summary>
        /// With no connection, the existence check runs through the helper alone and the CREATE
        /// runs on a new connection from the helper; with one, both run on it. An existing table is
        /// left untouched either way.
        /// </summary>
        public void CreateMonitorTableIfNotExists(SqlConnection connection = null)
        {
            if (connection == null)
            {
                if (!Helper.TableExists(TableName))
                {
                    log.Debug($"Creating Monitor table with name '{TableName}'");

                    // These columns match what the trigger inserts and what ReadFromMonitorTable
                    // casts.
                    Helper.ExecuteInsertString($"CREATE TABLE {TableName} (\t[KeyId] BIGINT, [SourceTable] varchar(MAX), [Company] tinyint, [CreatedUtc] DateTime)", Helper.CreateNewConnection(), null);
                }
                else
                {
                    log.Debug($"Monitor Table with name '{TableName}' already exists");
                }
            }
            else
            {
                if (!Helper.TableExists(TableName, connection))
                {
                    log.Debug($"Creating Monitor table with name '{TableName}'");

                    Helper.ExecuteInsertString($"CREATE TABLE {TableName} (\t[KeyId] BIGINT, [SourceTable] varchar(MAX), [Company] tinyint, [CreatedUtc] DateTime)", connection, null);
                }
                else
                {
                    log.Debug($"Monitor Table with name '{TableName}' already exists");
                }
            }
        }

        /// <summary>
        /// Name is table name, source table and "ui", e.g. "VelrilinOrg42bJCJMui"; the existence
        /// check depends on this exact format.
        /// </summary>
        public string GetTriggerName(string sourceTableName)
        {
            return $"{TableName}{sourceTableName}ui";
        }

        /// <summary>
        /// The trigger fires after inserts and updates on dbo.sourceTableName and writes one
        /// monitor row for each row in INSERTED: its KeyID, the source table name as a literal, the
        /// current UTC time and the value of companyFieldName. While the monitor table is missing
        /// it inserts nothing, so writes to the source table still succeed. Example: bJCJM with
        /// JCCo gives rows with SourceTable 'bJCJM' and Company set to that row's JCCo.
        /// </summary>
        public string BuildSqlTriggerCreateScript(string sourceTableName, string companyFieldName)
        {
            return $@"-- =============================================
-- Author:		PelveDex
-- Create date: 2015/07/20
-- Description:	Used by Velrilin real-time upload. Saves record of inserts/updates from this table to {TableName}. 
-- =============================================
CREATE TRIGGER {GetTriggerName(sourceTableName)} ON  dbo.{sourceTableName}
   AFTER INSERT, UPDATE AS 
BEGIN 
	SET NOCOUNT ON;
	IF (SELECT OBJECT_ID(N'{TableName}', N'U')) IS NOT NULL --Only if the Velrilin monitoring table exists
		BEGIN
			INSERT INTO {TableName}(KeyId, SourceTable, CreatedUtc, Company)
			SELECT I.KeyID AS KeyID, '{sourceTableName}' AS SourceTable, GETUTCDATE() AS CreatedUtc, {companyFieldName} AS Company FROM INSERTED AS I
		END
END";
        }

        /// <summary>
        /// Only creates: a trigger that already exists under this name is left as it is, even if it
        /// was made with a different companyFieldName.
        /// </summary>
        public void CreateTriggerIfNotExists(string sourceTableName, string companyFieldName, SqlConnection connection)
        {
            string triggerName = GetTriggerName(sourceTableName);
            if (!Helper.TriggerExists(triggerName, connection))
            {
                log.Debug($"Trigger '{triggerName}' not found on table '{sourceTableName}'. Creating.");

                string createTriggerSql = BuildSqlTriggerCreateScript(sourceTableName, companyFieldName);
                Helper.ExecuteInsertString(createTriggerSql, connection, null);
            }
        }

        /// <summary>
        /// Deletes every monitor row whose Company differs from this watcher's and logs only when
        /// at least one row was removed.
        /// </summary>
        private void RemoveWrongCompanyRecordsFromTable(SqlConnection connection)
        {
            using (var query = new SqlCommand($"DELETE FROM {TableName} WHERE Company <> {Company}", connection))
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                int result = query.ExecuteNonQuery();

                if (result > 0)
                {
                    log.Debug($"Removed {result} records from Watcher table '{TableName}' that were not from company {Company}");
                }
            }

        }

        /// <summary>
        /// Groups by KeyId and SourceTable and keeps, from each group, the first record whose
        /// CreatedUtc equals the group's maximum. Example: key 7 in bJCJM at 10:00 and 10:05, plus
        /// key 8 at 09:00, yields two records: 7 at 10:05 and 8 at 09:00. A null or empty list
        /// gives a new empty list.
        /// </summary>
        private List<WatchRecord> GetListOfNewestOnly(List<WatchRecord> records)
        {
            if (records == null || !records.Any())
            {
                return new List<WatchRecord>();
            }

            // Filters again in memory, which also drops rows for other companies that were written
            // between the earlier delete and the SELECT.
            records.RemoveAll(r => r.Company != Company);

            return records.GroupBy(x => new {x.KeyId, x.SourceTable})
                .Select(distinctRecord => new {distinctRecord, maxTime = distinctRecord.Max(s => s.CreatedUtc)})
                .Select(a => a.distinctRecord.First(r => r.CreatedUtc == a.maxTime))
                .ToList();
        }
    }
}
