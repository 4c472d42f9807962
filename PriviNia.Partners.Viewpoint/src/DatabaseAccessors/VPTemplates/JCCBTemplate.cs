/*
 * Describes the JCCB job-cost batch import. Fixed properties name the form, template, table,
 * module and the stored procedures for defaults, upload, validation and posting.
 * GenerateInsertStringsAndModifiers keeps only JCCBRecord inputs and emits one INSERT per record
 * for the temporary table. For each record it also appends VPImportModifier entries, keyed by
 * import id, the record's sequence number and a numeric identifier, to the shared importModifiers
 * list. That list is only created in the constructor, so modifiers accumulate across calls on the
 * same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using Dapper;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public class JCCBTemplate : IVPBatchTemplate, IVPImportTemplate
    {
        public ViewpointBillType recordType => ViewpointBillType.JCCB;
        public string formName => "JCMatUse";

        public string templateName => "VelrilinJCCB";
        public string tableName => ViewpointBillType.JCCB.ToString();

        public bool hasAttachment => false;

        public bool hasLine => false;

        public bool isBatch => true;

        public bool postBatchAfterInsert => true;
        public string batchPostProc => "bspJCCBPost";
        public string batchValidationProc => "bspJCCBVal";

        public string module => "JC";

        public string importDefaultsProc => "bspIMBidtekDefaultsJCMatUse";
        public string importUploadProc => "bspIMUpload";
        public bool modifyValuesOnImport => true;

        public List<VPImportModifier> importModifiers { get; set; }

        public JCCBTemplate()
        {
            importModifiers = new List<VPImportModifier>();
        }

        /// <summary>
        /// For a null or empty list, convertData returns null and the foreach throws a
        /// NullReferenceException. Each record must have an ImportSequenceNumber of at least 1, or
        /// the modifier constructor throws.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
        {
            List<JCCBRecord> ds = convertData(dataToInsert);
            List<string> strings = new List<string>();
            foreach (JCCBRecord jccbRecord in ds)
            {
                strings.Add(GenerateJCCBInsertString(jccbRecord, tempTableName));
                // Phase and unit of measure are quote-escaped and flagged as strings, while cost
                // type, prices and units are passed unflagged.
                if (!string.IsNullOrWhiteSpace(jccbRecord.PhaseNumber)) importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 140, jccbRecord.PhaseNumber.Replace("'", "''"), true));
                if (!string.IsNullOrWhiteSpace(jccbRecord.TransactionAccount)) importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 190, jccbRecord.TransactionAccount));
                importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 150, jccbRecord.CostType.ToString()));
                importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 205, jccbRecord.UnitOfMeasure?.Replace("'", "''") ?? string.Empty, true));
                // For example, a total cost of 150 over 10 units gives 15. Zero units throws
                // DivideByZeroException, because the result is decimal, so both operands are
                // decimal or integer.
                decimal unitPrice = jccbRecord.TotalCost / jccbRecord.Units;
                importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 230, unitPrice.ToString()));
                importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 250, jccbRecord.TotalCost.ToString()));
                importModifiers.Add(new VPImportModifier(importId, jccbRecord.ImportSequenceNumber, 330, jccbRecord.Units.ToString()));
            }
            return strings;
        }

        /// <summary>
        /// Objects of any other type are skipped silently, so a list with no JCCBRecord yields an
        /// empty list rather than null.
        /// </summary>
        private List<JCCBRecord> convertData(List<object> dataToInsert)
        {
            if (dataToInsert == null || dataToInsert.Count < 1) return null;

            var records = new List<JCCBRecord>();
            foreach (object o in dataToInsert)
            {
                if (o is JCCBRecord r)
                {
                    records.Add(r);
                }
            }

            return records;
        }

        /// <summary>
        /// Company, cost type and units are written unquoted, and text values are wrapped in single
        /// quotes with embedded quotes doubled. A null Material, JobNumber or PhaseNumber throws on
        /// Replace.
        /// </summary>
        private string GenerateJCCBInsertString(JCCBRecord rec, string tempTableName)
        {
            StringBuilder sb = new StringBuilder();
            string strFormat = ", '{0}' ";
            string numFormat = ", {0}";

            // Always the first of the current month as month/1/year without padding; for example,
            // day 17 of month 7 becomes "7/1/" followed by the year.
            string date = System.DateTime.Today.Month.ToString() + "/1/" + System.DateTime.Today.Year.ToString();

            sb.Clear();
            sb.Append("INSERT INTO " + tempTableName);
            sb.Append(" (Col1, Col2, Col4, Col5, Col6, Col7, Col8, Col9) VALUES (");
            sb.Append(rec.Company.ToString());
            sb.Append(string.Format(strFormat, date));
            sb.Append(string.Format(strFormat, rec.Material.Replace("'", "''")));
            sb.Append(string.Format(strFormat, rec.JobNumber.Replace("'", "''")));
            sb.Append(string.Format(strFormat, rec.PhaseNumber.Replace("'", "''")));
            sb.Append(string.Format(numFormat, rec.CostType));
            // A null unit of measure is written as an empty quoted string rather than NULL.
            sb.Append(string.Format(strFormat,
                rec.UnitOfMeasure == null ? string.Empty : rec.UnitOfMeasure.ToString().Replace("'", "''")));
            // Units and cost type are formatted with the current culture, as are the numeric
            // modifier values above.
            sb.Append(string.Format(numFormat, rec.Units));
            sb.Append(")");

            return sb.ToString();
        }
        public string GetRecordSearchString(object obj, System.DateTime batchMonth)
        {
            return "";
        }

        public int GetConformedRecordNumber(object obj)
        {
            // Assumes the object is a JCCBRecord; any other type throws InvalidCastException.
            return (int) ((JCCBRecord) obj).Id;
        }

        public string GenerateKeyFieldString(ViewpointDocument doc)
        {
            throw new NotImplementedException();
        }
    }
}
