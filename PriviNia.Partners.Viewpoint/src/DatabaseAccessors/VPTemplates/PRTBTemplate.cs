/*
 * Describes the PRTB payroll timecard import and turns all PRTBRecord inputs into one multi-row
 * INSERT for the temporary table. Unlike the JCCB template, it adds no modifiers, so
 * importModifiers stays empty unless a caller fills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public class PRTBTemplate : IVPImportTemplate
    {
        public ViewpointBillType recordType => ViewpointBillType.PRTB;
        public string formName => "PRTimeCards";

        public string templateName => "DATAMAX";
        public string tableName => "PRTB";

        public bool hasAttachment => false;

        public bool hasLine => false;
        public bool isBatch => true;
        public string importDefaultsProc => "bspIMBidtekDefaultsPRTB";
        public string importUploadProc => "bspIMUpload";
        public bool modifyValuesOnImport => true;

        public List<VPImportModifier> importModifiers { get; set; }

        public PRTBTemplate()
        {
            importModifiers = new List<VPImportModifier>();
        }

        public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
        {
            List<string> insertStrings = new List<string>();
            List<PRTBRecord> prtbRecords = ConvertData(dataToInsert);
            // All records go into a single statement, so the returned list always holds exactly
            // one string.
            insertStrings.Add(GeneratePRTBInsertString(prtbRecords, tempTableName));
            return insertStrings;
        }

        private List<PRTBRecord> ConvertData(List<object> dataToInsert)
        {
            if ((dataToInsert == null) || (!dataToInsert.Any())) return null;
            // OfType drops nulls and objects of other types; null or empty input returns null,
            // which makes the loop in GeneratePRTBInsertString throw.
            return dataToInsert.OfType<PRTBRecord>().ToList();
        }

        /// <summary>
        /// Convert.ToString gives an empty string for null, and doubling each single quote keeps
        /// the value inside a SQL string literal.
        /// </summary>
        private static string EscapeSqlString(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }

        private string GeneratePRTBInsertString(List<PRTBRecord> records, string tempTableName)
        {
            StringBuilder sb = new StringBuilder();
            string strFormat = ", '{0}' ";
            string numFormat = ", {0}";
            sb.Clear();
            sb.Append("INSERT INTO " + tempTableName);
            // Each record adds one parenthesised tuple followed by a comma; for example, two
            // records give "VALUES  ( … ), ( … );".
            sb.Append(" (Col1, Col2, Col12, Col13, Col17, Col18) VALUES ");
            foreach (PRTBRecord record in records)
            {
                sb.Append(" (");
                // Employee, earn code and hours are written unquoted; posting date, job and phase
                // are quoted and escaped.
                sb.Append(string.Format(" {0}", record.Employee));
                sb.Append(string.Format(strFormat, EscapeSqlString(record.PostingDate)));
                sb.Append(string.Format(strFormat, EscapeSqlString(record.Job)));
                sb.Append(string.Format(strFormat, EscapeSqlString(record.Phase)));
                sb.Append(string.Format(numFormat, record.Earncode));
                sb.Append(string.Format(numFormat, record.Hours));
                sb.Append("),");
            }
            // Removes the comma after the last tuple before the statement is closed with a
            // semicolon.
            sb.Length--;
            sb.Append(";");
            return sb.ToString();
        }

        public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
            return "";
        }

        public int GetConformedRecordNumber(object obj)
        {
            throw new NotImplementedException();
        }

        public string GenerateKeyFieldString(ViewpointDocument doc)
        {
            throw new NotImplementedException();
        }
    }
}
