/*
 * Represents change entries read from the bHQMA audit table and builds the query that fetches them
 * for one table and record type. DeletionClassDictionary maps audited table names to
 * IDeletionRecord handlers. DeletionJson and DeletionProcessed carry DoNotUpdate and are not part
 * of the query's columns.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.DeletionModels;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace PriviNia.Partners.Selrotix.Models
{
    public class AuditHistory : ViewpointRecordBase
    {
        public string TableName { get; set; }
        public string KeyString { get; set; }
        public int? Company { get; set; }
        public string RecordActionType { get; set; }
        public string FieldName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public DateTime? ActionDateTime { get; set; }
        public string UserName { get; set; }
        public string HostName { get; set; }
        #region Non-Property Fields 

        [DoNotUpdate]
        public string DeletionJson { get; set; }

        [DoNotUpdate]
        public bool DeletionProcessed { get; set; }

        #endregion

        #region Static Variables 
        /// <summary>
        /// The field is static and readonly, but the dictionary itself stays mutable. Each handler
        /// instance is shared by every caller. Keys use the default case-sensitive comparer, so
        /// "bjcpm" would not find the "bJCPM" entry.
        /// </summary>
        public static readonly Dictionary<String, IDeletionRecord> DeletionClassDictionary = new Dictionary<String, IDeletionRecord>()
        {
            { "bJCPM", new PhaseDeletion() },
            { "bPOHD", new PurchaseOrderDeletion() },
            { "bSLHD", new SubcontractDeletion() },
            { "bJCJP", new JobPhaseDeletion() },
            { "bJCCH", new OriginalEstimateDeletion() },
            { "bSLCD", new SubcontractChangeOrderDeletion() },
            { "bPOCD", new PurchaseOrderChangeOrderDeletion() }
        };
        #endregion

        #region Static Methods 
        /// <summary>
        /// Builds the SQL text by interpolation. Single quotes in tableName are doubled, and a
        /// recordType that is itself a quote becomes two quotes, so each literal stays closed.
        /// Aliases use nameof, so renaming a property keeps its alias in step. By default
        /// recordType is 'D' and no date or AuditID filter is added.
        /// </summary>
        public static string QueryAuditTableForClass(string tableName, DateTime? earliestSearchDate = null, char recordType = 'D', int? earliestAuditId = null)
        {
            var safeTableName = tableName?.Replace("'", "''");
            var safeRecordType = recordType == '\'' ? "''" : recordType.ToString();
            var queryString = $@"
                        SELECT [TableName] {nameof(TableName)}
                      ,[KeyString] {nameof(KeyString)}
                      ,[Co] {nameof(Company)}
                      ,[RecType] {nameof(RecordActionType)}
                      ,[FieldName] {nameof(FieldName)}
                      ,[OldValue] {nameof(OldValue)}
                      ,[NewValue] {nameof(NewValue)}
                      ,[DateTime] {nameof(ActionDateTime)}
                      ,[UserName] {nameof(UserName)}
                      ,[AuditID] {nameof(KeyId)}
                      ,[HostName] {nameof(HostName)}
                        FROM bHQMA  with (nolock)
                        WHERE 
                        TableName = '{safeTableName}'
                        AND RecType = '{safeRecordType}'
                    ";
            if(earliestSearchDate != null)
            {
                // The comparison is strictly greater than, so a row stamped exactly at
                // earliestSearchDate is excluded. The time is written with millisecond precision
                // in invariant culture, so the text does not change with the machine's locale.
                queryString += $" AND DateTime > '{earliestSearchDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
            }
            if(earliestAuditId != null )
            {
                // Also strictly greater. Passing the last AuditID already seen returns only newer
                // rows, so earliestAuditId 100 yields rows from 101 on.
                queryString += $" AND AuditID > {earliestAuditId}";
            }
            return queryString;
        }
        #endregion
    }
}
