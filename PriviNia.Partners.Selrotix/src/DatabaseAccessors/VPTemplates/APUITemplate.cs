/*
 * Turns AP unapproved invoice records into one SQL INSERT string each for a temporary import
 * table. It also builds SELECT strings that find an imported header's KeyID by company, month and
 * invoice reference. The fixed properties give the importer the record type, template, form, table
 * and procedure names it passes to the database procedures. Each insert lists its columns first
 * and then its values in the same order. An optional column (Col11 for a reviewer group, Col9 for
 * a due date) is added to both lists under the same condition, so the two lists stay aligned.
 */
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    /// <summary>
    /// Import template for AP unapproved invoices. Column positions in the insert must match the
    /// VelrilinAPUI template layout. modifyValuesOnImport is false, so importModifiers are not
    /// expected to be applied.
    /// </summary>
    public class APUITemplate : IVPImportTemplate<ApInvoiceVp>
    {
        public ViewpointBillType recordType { get => ViewpointBillType.APUI; }
        public string formName { get => "APUnappInv"; }
        public string importDefaultsProc { get => "vspIMViewpointDfltsAPUnappInv"; }
        public string templateName { get => "VelrilinAPUI"; }
        public string importUploadProc { get => "vspIMUploadHeaderDetailDirect"; }
        public string tableName { get => "APUI"; }
        public bool modifyValuesOnImport { get => false; }
        public bool hasAttachment { get => true; }
        public bool hasLine { get => true; }
        public bool isBatch { get => false; }
        public bool postBatchAfterInsert { get => false; }
        public List<VPImportModifier> importModifiers { get; set; }


        /// <summary>
        /// Returns null for a missing or empty record list. Otherwise it returns one insert per
        /// record, in record order, each aimed at tempTableName.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<ApInvoiceVp> dataToInsert, string tempTableName, string importId)
        {
            var convertedData = dataToInsert.Records;
            if (convertedData == null || convertedData.Count < 1) return null;
            return convertedData.Select(i => GenerateAPUIInsertString(i, tempTableName)).ToList();
        }

        private string GenerateAPUIInsertString(ApInvoiceVp i, string tempTableName)
        {
            StringBuilder sb = new StringBuilder();
            char delimiter = ',';
            string quote = "'";
            sb.Append("INSERT INTO ");
            sb.Append(tempTableName);
            // The values below follow this exact order: Col1 record type, Col2 service id, Col3
            // company, Col4 month, Col5 vendor code, Col6 invoice number, Col7 description, Col12
            // amount, Col18, Col21 vendor group, then Col11 if present, Col8 invoice date, and
            // Col9 if present.
            sb.Append(" (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col12, Col18, Col21");
            if (!string.IsNullOrWhiteSpace(i.ReviewerGroup))
            {
                sb.Append(", Col11");
            };
            sb.Append(", Col8");
            if (i.DueDate != null)
            {
                sb.Append(", Col9");
            }

            sb.Append(") VALUES( ");

            sb.Append(quote + recordType.ToString() + quote); //APUI
            sb.Append(delimiter + i.ServiceDbId.ToString());
            sb.Append(delimiter + i.Company.ToString());
            // Col4 is the first day of the current month; for example, a run on 17 March writes 1
            // March. The date is formatted with the current culture's short date pattern.
            sb.Append(delimiter + quote + new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).ToShortDateString() + quote);
            sb.Append(delimiter + i.Vendor.Code.ToString());
            // Single quotes are doubled so the text stays inside the literal; for example, A'B
            // becomes 'A''B'. A null invoice number gives ''.
            sb.Append(delimiter + quote + i.InvoiceNumber?.Replace("'", "''") + quote);

            sb.Append(delimiter + quote + (i.Description?.Replace("'", "''") ?? string.Empty) + quote);

            // The amount is the sum of line TotalCost values, written with the invariant culture so
            // the decimal separator is always a period.
            sb.Append(delimiter + i.ApInvoiceLines.Sum(l => l.TotalCost).ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(delimiter + quote + "N" + quote);
            sb.Append(delimiter + i.Vendor.Group.ToString());
            if (!string.IsNullOrWhiteSpace(i.ReviewerGroup))
            {
                sb.Append(delimiter + quote + i.ReviewerGroup.Replace("'", "''") + quote);
            }
            // This date and the Col9 date use the current culture's short date format, so the
            // written text depends on the machine's settings.
            sb.Append(delimiter + quote + i.InvoiceDate.ToShortDateString() + quote);

            if (i.DueDate != null)
            {
                sb.Append(delimiter + quote + i.DueDate.Value.ToShortDateString() + quote);
            }

            sb.Append(")");

            return sb.ToString();

            
        }

        private List<ApInvoiceVp> ConvertData(List<object> dataToInsert)
        {
            if (dataToInsert == null || !dataToInsert.Any()) return null;
            return dataToInsert.OfType<ApInvoiceVp>().ToList();
        }


        /// <summary>
        /// obj must be an ApInvoiceVp, or the cast throws. The invoice number is quote-escaped the
        /// same way as in the insert, and batchMonth is formatted with the current culture's short
        /// date pattern.
        /// </summary>
        public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
            var apInvoice = (ApInvoiceVp)obj;
            return $"SELECT KeyID FROM APUI WHERE APCo = {apInvoice.Company} AND UIMth = '{batchMonth.ToShortDateString()}' AND APRef = '{apInvoice.InvoiceNumber?.Replace("'", "''")}'";
        }

        public int GetConformedRecordNumber(object obj)
        {
            return ((ApInvoiceVp)obj).ServiceDbId;
        }

        /// <summary>
        /// BatchMonth must have a value, because .Value on an empty nullable throws. A null
        /// ConformedNumber becomes an empty APRef.
        /// </summary>
        public string GenerateKeyFieldString(Models.ViewpointDocument doc)
        {
            var conformedNumber = (Convert.ToString(doc.ConformedNumber) ?? string.Empty).Replace("'", "''");
            return $"SELECT KeyID FROM APUI WHERE APCo = {doc.Company} AND UIMth = '{doc.BatchMonth.Value.ToShortDateString()}' AND APRef = '{conformedNumber}'";
        }
    }
}
