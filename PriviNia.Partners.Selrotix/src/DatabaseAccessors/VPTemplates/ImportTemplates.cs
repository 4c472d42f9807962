/*
 * Turns in-memory invoice and equipment-usage records into SQL INSERT statements for a temporary
 * import table. Alongside them it builds a list of per-record import modifiers and queries for
 * finding the rows after import. The four concrete templates each handle one record kind (ARBH
 * invoice headers, EMBF equipment usage, APUL unapproved AP invoice lines, ARBL invoice lines) and
 * expose fixed form, table and procedure names. A caller passes a batch to
 * GenerateInsertStringsAndModifiers, runs the returned statements, and reads importModifiers,
 * which every call appends to and nothing here clears. The generic abstract bases pair one import
 * object, and optionally its line items, with maps from column number to a value-reading function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using Microsoft.SqlServer.Server;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    /// <summary>
    /// Holds one import object and leaves subclasses to supply a template name and a map of column
    /// values read from that object.
    /// </summary>
    public abstract class ImportTemplate <T>
    {
        public abstract string TemplateName { get; }
        /// <summary>
        /// Set only by the constructor, so a template instance always describes the same object.
        /// </summary>
        public T ImportObject { get; }

        protected ImportTemplate(T importObject)
        {
            ImportObject = importObject;
        }

        /// <summary>
        /// Each key is a column number; its function reads that column's value from an import
        /// object of type T.
        /// </summary>
        public abstract Dictionary<int, Func<T, object>> ColumnData { get; }

        public void DoIt()
        {
        }
    }

    /// <summary>
    /// Extends the single-object template with line items, which have a separate column map keyed
    /// the same way.
    /// </summary>
    public abstract class ImportTemplate<THeader, TLineItem> : ImportTemplate<THeader>
    {
        public IEnumerable<TLineItem> ImportObjectLineItems { get; set; }
        public abstract Dictionary<int, Func<TLineItem, object>> LineItemColumnData { get; }
        protected ImportTemplate(THeader importObject, IEnumerable<TLineItem>  ImportObjectLineItems) : base(importObject)
        {
            this.ImportObjectLineItems = ImportObjectLineItems;
        }

    }


    /// <summary>
    /// Builds ARBH invoice-header rows, one insert per invoice, and records the invoice's bill type
    /// as a modifier.
    /// </summary>
    public class ARBHTemplate:IVPImportTemplate<ArInvoiceVp>
    {
        /// <summary>
        /// These expression-bodied properties are fixed settings exposed through IVPImportTemplate;
        /// each returns the same value on every read.
        /// </summary>
        public ViewpointBillType recordType => ViewpointBillType.ARBH;
        public string formName => "ARInvoiceEntry";
        public string importDefaultsProc => "bspIMBidtekDefaultsARInvoice";
        public string templateName => "VelrilinARBH";
        public string importUploadProc => "bspIMUploadHeaderDetail";
        public string tableName => "ARBH";
        public bool modifyValuesOnImport => true;
        public bool hasAttachment => false;
        public bool hasLine => true;
        public bool isBatch => true;
        public List<VPImportModifier> importModifiers { get;set; }
        public bool postBatchAfterInsert => false;

        public ARBHTemplate()
        {
            // modifyValuesOnImport is constant true, so the list is always created; without it the
            // Add calls below would throw on a null list.
            if (modifyValuesOnImport)
                importModifiers = new List<VPImportModifier>();
        }
        /// <summary>
        /// Returns null when Records is null or empty, otherwise one statement per invoice;
        /// dataToInsert itself is not checked, so a null batch throws.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<ArInvoiceVp> dataToInsert, string tempTableName, string importId)
        {
            List<ArInvoiceVp> arInvoiceVpsToInsert = dataToInsert.Records;
            if(arInvoiceVpsToInsert!=null&&arInvoiceVpsToInsert.Count>=1)
            {
                // The counter is the 1-based position of the invoice in Records, so the third
                // invoice's bill-type modifier carries record number 3.
                int recordCounter = 1;
                var insertStrings = new List<string>();
                foreach (ArInvoiceVp x in arInvoiceVpsToInsert)
                {
                    insertStrings.Add(GenerateARBHInsertString(x, tempTableName));
                    // Invoices without a RecType get no modifier, so the record numbers of
                    // modifiers can have gaps.
                    if (x.RecType.HasValue)
                        importModifiers.Add(new VPImportModifier(importId, recordCounter,(int)UploadColumnArBh.Bill_Type, x.RecType.ToString(), false));
                    recordCounter++;
                    
                }
                return insertStrings;
            }
            return null;
        }

        private List<ArInvoiceVp> ConvertData(List<object> dataToInsert)
        {
            if (dataToInsert == null || !dataToInsert.Any())
                return null;
            return dataToInsert.OfType<ArInvoiceVp>().ToList();
        }

        /// <summary>
        /// VALUES must follow the column list order: type, company, customer code, customer group,
        /// invoice, description, first of month, ServiceDbId.
        /// </summary>
        private string GenerateARBHInsertString(ArInvoiceVp i, string tempTableName)
        {
            var sb = new StringBuilder();
            char comma = ',';
            var singleQuote = "'";


            sb.Clear();
            sb.Append("INSERT INTO " + tempTableName);
            sb.Append(" (Col1, Col2, Col3, Col11, Col4, Col5, Col8, Col10) VALUES (");
            sb.Append(singleQuote + recordType.ToString() + singleQuote);
            sb.Append(comma + i.Company.ToString());
            sb.Append(comma + i.Customer.Code.ToString());
            sb.Append(comma + i.Customer.Group.ToString());
            // Doubling single quotes keeps the text inside its SQL literal; a null invoice number
            // becomes the empty literal ''.
            sb.Append(comma + singleQuote + i.InvoiceNumber?.Replace("'", "''") + singleQuote);
            sb.Append(comma + singleQuote + i.Description?.Replace("'", "''") + singleQuote);
            // The month value is always day 1 of the current month, formatted by the current
            // culture's short date pattern, not taken from the record.
            sb.Append(comma + singleQuote + (new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)).ToShortDateString() + singleQuote);
            sb.Append(comma + i.ServiceDbId.ToString());
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// LIKE '%…' matches any invoice whose number ends with this one; batchMonth goes through
        /// string.Format's default DateTime text, time included.
        /// </summary>
        public string GetRecordSearchString(object obj,DateTime batchMonth)
        {
            var arInvoiceVp = (ArInvoiceVp) obj;
            return string.Format("SELECT KeyID FROM ARBH WHERE Co = {0} AND Mth = '{1}' AND Invoice LIKE '%{2}'",
                arInvoiceVp.Company,
                batchMonth,
                arInvoiceVp.InvoiceNumber?.Replace("'", "''"));
        }

        /// <summary>
        /// Casting throws InvalidCastException for anything but ArInvoiceVp; the ServiceDbId
        /// returned is the value written into Col10.
        /// </summary>
        public int GetConformedRecordNumber(object obj)
        {
            return ((ArInvoiceVp)obj).ServiceDbId;
        }

        /// <summary>
        /// Locates the header by company, batch month, batch number and sequence; BatchMonth must
        /// have a value or the .Value read throws.
        /// </summary>
        public string GenerateKeyFieldString(ViewpointDocument doc)
        {

            if (doc == null)
                return null;
            return string.Format("SELECT KeyID FROM ARBH WHERE Co = {0} AND Mth = '{1}' AND BatchId = {2} AND BatchSeq = {3}",
                doc.Company,
                doc.BatchMonth.Value.ToShortDateString(),
                doc.BatchNumber,
                doc.ImportSequenceNumber);
        }
    }

    /// <summary>
    /// Builds EMBF equipment-usage rows; unlike the AR and AP templates it names validation and
    /// posting procedures and posts after insert.
    /// </summary>
    public class EMBFTemplate : IVPBatchTemplate, IVPTemplate, IVPImportTemplate<EquipmentUsage>
    {
        public ViewpointBillType recordType => ViewpointBillType.EMBF;
        public string formName => "EMUsePosting";
        public string templateName => "PT EM Use";
        public string tableName => "EMBF";
        public bool modifyValuesOnImport => true;
        public bool hasAttachment => false;
        public bool hasLine => false;
        public bool isBatch => true;
        public List<VPImportModifier> importModifiers { get; set; }

        public bool postBatchAfterInsert => true;
        public string batchPostProc => "bspEMBFPost_Usage";
        public string batchValidationProc => "bspEMBFVal_Usage";
        public string module => "EM";
        public string importDefaultsProc => "bspIMBidtekDefaultsEMBFUsage";
        public string importUploadProc => "bspIMUpload";

        public EMBFTemplate()
        {
            importModifiers = new List<VPImportModifier>();
        }
        /// <summary>
        /// Unlike the others, Records is not checked: an empty list returns an empty list, yet the
        /// batch-month modifier is still added.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<EquipmentUsage> dataToInsert, string tempTableName, string importId)
        {
            List<EquipmentUsage> equipmentUsageToInsert = dataToInsert.Records;

            var insertStrings = new List<string>();

            var recordBatchMonth = dataToInsert.BatchMonth;
            // This modifier uses the overload without a record number and is added once per call,
            // carrying the batch's month as short-date text.
            importModifiers.Add(new VPImportModifier(importId,(int)UploadColumnEmbf.Month, recordBatchMonth.ToShortDateString(),true,true));

            int recordCounter = 1;
            foreach (EquipmentUsage equipmentUsageRecord in equipmentUsageToInsert)
            {
                insertStrings.Add(GenerateEMBFInsertString(equipmentUsageRecord, tempTableName,recordBatchMonth));
                // Account modifiers appear only for non-blank accounts, with quotes doubled; the
                // revenue units, rate and dollars below are added for every record.
                if(!string.IsNullOrWhiteSpace(equipmentUsageRecord.OffsetAccount))
                    importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.Revenue_GLAcct, equipmentUsageRecord.OffsetAccount.Replace("'","''"), true));
                if (!string.IsNullOrWhiteSpace(equipmentUsageRecord.TransactionAccount))
                    importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.Units_GLAcct,equipmentUsageRecord.TransactionAccount.Replace("'","''"), true));
                importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.RevTimeUnits, equipmentUsageRecord.RevenueTimeUnits.ToString(), false));
                importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.RevRate, equipmentUsageRecord.RevenueRate.ToString(), false));
                importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.RevDollars, equipmentUsageRecord.RevenueDollars.ToString(), false));
                // Descriptions are cut to 60 characters by Truncate; a null description stays null
                // through the ?. operator.
                importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.Description, equipmentUsageRecord.Description?.Truncate(60), true));

                if(equipmentUsageRecord.CostType.HasValue)
                    importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnEmbf.CostType, equipmentUsageRecord.CostType.Value.ToString(), false));

                recordCounter++;
            }
            return insertStrings;
        }

        /// <summary>
        /// A null record throws ArgumentNullException directly; any other failure, such as a null
        /// Job or Equipment, is rethrown below with the record's properties attached.
        /// </summary>
        private string GenerateEMBFInsertString(EquipmentUsage rec,string tempTableName, DateTime batchMonth)
        {
            if (rec == null)
                throw new ArgumentNullException("rec");

            try
            {
                var sb = new StringBuilder();
                string stringformat = ", '{0}' ";
                string numberformat = ", {0}";
                // Uses the record's own BatchMonth when present, else the batch's; month 7 gives
                // "7/1/" followed by the year.
                string dateFormat = (rec.BatchMonth?.Month ?? batchMonth.Month) + "/1/" + (rec.BatchMonth?.Year ?? batchMonth.Year);

                sb.Append("INSERT INTO " + tempTableName);
                sb.Append(" (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col8) VALUES (");
                // Company is written unquoted twice, into Col1 and Col4.
                sb.Append(rec.Job.Company.ToString());
                sb.Append(string.Format(stringformat, rec.Job.JobCode.Replace("'", "''")));
                // Phase code falls back from JobPhase to Phase to PhaseCode; if all are null the
                // format emits the empty literal ''.
                sb.Append(string.Format(stringformat, (rec.JobPhase?.PhaseCode ?? rec.Phase?.PhaseCode??rec.PhaseCode)?.Replace("'", "''")));
                sb.Append(string.Format(numberformat, rec.Job.Company.ToString()));
                sb.Append(string.Format(stringformat, rec.Equipment.EquipmentCode.Replace("'", "''")));
                // A null revenue code becomes SQL NULL, while a null time unit of measure on the
                // next line becomes ''.
                sb.Append(rec.RevenueCode == null ? ", NULL " : string.Format(stringformat, rec.RevenueCode.Replace("'", "''")));
                sb.Append(string.Format(stringformat, rec.TimeUnitOfMeasure?.Replace("'", "''")));

                sb.Append(string.Format(stringformat, dateFormat));
                sb.Append(")");
                return sb.ToString();

            }
            catch (Exception ex)
            {
                // The property dump is put into the new exception message, and the original
                // exception is kept as its inner exception.
                string recAsString = ObjectWriter.PropertiesToString(rec);
                throw new Exception("Failed to generate insert string for object: " + recAsString, ex);
            }
        }

        public string GetRecordSearchString(object obj,DateTime batchMonth)
        {
            return "";
        }

        public int GetConformedRecordNumber(object obj)
        {
            // EMBF insert strings never write ServiceDbId, so this number links the record only on
            // the caller's side.
            return ((EquipmentUsage)obj).ServiceDbId;
        }

        // This record kind carries no attachment (hasAttachment is false), so it has no key
        // query to attach a document to.
        public string GenerateKeyFieldString(ViewpointDocument doc) => null;
    }
    /// <summary>
    /// Builds APUL unapproved-invoice rows, one VALUES tuple per invoice line; isBatch is false for
    /// this kind.
    /// </summary>
    public class APULTemplate : IVPImportTemplate<ApInvoiceVp>
    {
        public ViewpointBillType recordType => ViewpointBillType.APUL;
        public string formName => "APUnappInvItems";
        public string importDefaultsProc => "vspIMViewpointDfltsAPUnappInv";
        public string importUploadProc => "vspIMUploadHeaderDetailDirect";
        public string templateName => "VelrilinAPUI";
        public string tableName => "APUL";
        public bool modifyValuesOnImport => true;
        public bool hasAttachment => false;
        public bool hasLine => false;
        public bool isBatch => false;
        public bool postBatchAfterInsert => false;
        public List<VPImportModifier> importModifiers { get; set; }

        public APULTemplate()
        {
            importModifiers = new List<VPImportModifier>();
        }

        /// <summary>
        /// Returns null for null or empty Records; otherwise one multi-row INSERT per invoice.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<ApInvoiceVp> dataToInsert, string tempTableName, string importId)
        {
            List<ApInvoiceVp> apInvoiceVpToInsert = dataToInsert.Records;

            var insertStrings = new List<string>();
            if (apInvoiceVpToInsert!=null&& apInvoiceVpToInsert.Count >= 1)
            {
                int recordCounter = 1;
                foreach (ApInvoiceVp x in apInvoiceVpToInsert)
                {
                    insertStrings.Add(GenerateAPULInsertString(x, tempTableName));
                    
                    foreach (var y in x.ApInvoiceLines)
                    {
                        if(y.PayType.HasValue)
                            importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnApui.Pay_Type, y.PayType.ToString(), false));
                        recordCounter++;
                    }
                }
                return insertStrings;
            }
            return null;
        }

        private List<ApInvoiceVp> ConvertData(List<object> dataToInsert)
        {
            if (dataToInsert == null || !dataToInsert.Any())
                return null;
            return dataToInsert.OfType<ApInvoiceVp>().ToList();
        }
        /// <summary>
        /// Columns run type, ServiceDbId, company, line type, line number, description, reviewer
        /// group, UM, units, unit price, total cost, 'N', job company, job, phase, phase group,
        /// cost type, GL account.
        /// </summary>
        private string GenerateAPULInsertString(ApInvoiceVp i, string tempTableName)
        {
            var sb = new StringBuilder();

            sb.Append("INSERT INTO " + tempTableName);
            sb.Append(" (Col1, Col2, Col3, Col4, Col6, Col7, Col27, Col30, Col31, Col32, Col34, Col36, Col9, Col10, Col11, Col8, Col12, Col29) VALUES ");

            var invoiceLines = i.ApInvoiceLines.ToList();
            foreach (var line in invoiceLines)
            {
                // Line numbers are the 1-based position from IndexOf on the materialized list.
                var lineNumber = invoiceLines.IndexOf(line) + 1;
                sb.Append(" (");
                sb.Append("'"+recordType + "'");
                sb.Append("," + i.ServiceDbId);                    //Note: Using Service ID because it's unique per record
                sb.Append("," + i.Company);
                sb.Append(line.LineType == null ? ", NULL" : "," + line.LineType.ToString());
                sb.Append("," + lineNumber);
                sb.Append(",'" + (line.Description?.Replace("'", "''") ?? string.Empty) + "'");
                sb.Append(line.ReviewerGroup == null ? ", NULL" : ",'" + line.ReviewerGroup.Replace("'", "''") + "'");
                sb.Append(",'" + (line.UnitOfMeasure?.Replace("'", "''") ?? string.Empty) + "'");
                // A missing Units count is treated as 1; InvariantCulture keeps '.' as the decimal
                // separator whatever the server culture.
                sb.Append("," + (line.Units ?? decimal.One).ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Without a unit price it is derived as TotalCost / Units: cost 100 over 4 units
                // gives 25, and over no units gives 100.
                sb.Append("," + (line.UnitPrice ?? line.TotalCost / (line.Units??decimal.One)).ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("," + line.TotalCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append(",'N'");
                sb.Append(line.Job != null ? ",'" + line.Job.Company + "'" : ", NULL");
                sb.Append(line.Job == null ? ", NULL" : ",'" + line.Job.JobCode?.Replace("'", "''") + "'");
                sb.Append(string.IsNullOrWhiteSpace(line.PhaseCode) ? ", NULL" : ",'" + line.PhaseCode.Replace("'", "''") + "'");
                sb.Append(line.PhaseGroup == null ? ", NULL" : ",'" + line.PhaseGroup + "'");
                sb.Append(line.JCCType == null ? ", NULL" : "," + line.JCCType);
                sb.Append(string.IsNullOrWhiteSpace(line.GlAccount) ? ", NULL" : (",'" + line.GlAccount.Replace("'", "''") + "'"));
                sb.Append("),");
            }
            // Removes the comma left after the last tuple's ")".
            sb.Length--;
            
            return sb.ToString();
        }

       

        /// <summary>
        /// The subquery finds the APUI header's UISeq for this APRef and month, then takes one APUL
        /// KeyID in that sequence; {2} is batchMonth, not the third argument's position.
        /// </summary>
        public string GetRecordSearchString(object obj,DateTime batchMonth)
        {
            var apInvoiceVp = (ApInvoiceVp)obj;
            return string.Format("SELECT TOP 1 KeyID FROM APUL WHERE APCo={0} AND UIMth = '{2}' AND UISeq=(SELECT UISeq FROM APUI WHERE APCo={0} AND APRef ='{1}' AND UIMth = '{2}') AND UIMth = '{2}'",
                apInvoiceVp.Company,
                apInvoiceVp.InvoiceNumber?.Replace("'", "''"),
                batchMonth);
        }

        public int GetConformedRecordNumber(object obj)
        {
            // ServiceDbId is the value written into Col2 of each APUL row.
            return ((ApInvoiceVp)obj).ServiceDbId;
        }

        // This record kind carries no attachment (hasAttachment is false), so it has no key
        // query to attach a document to.
        public string GenerateKeyFieldString(ViewpointDocument doc) => null;
    }

    /// <summary>
    /// Builds ARBL invoice-line rows; it shares the ARBH template name, defaults and upload
    /// procedures.
    /// </summary>
    public class ARBLTemplate : IVPImportTemplate<ArInvoiceVp>
    {
        public ViewpointBillType recordType => ViewpointBillType.ARBL;
        public string formName => "ARInvoiceEntryLines";
        public string importDefaultsProc => "bspIMBidtekDefaultsARInvoice";
        public string templateName => "VelrilinARBH";
        public string importUploadProc => "bspIMUploadHeaderDetail";
        public string tableName => "ARBL";
        public bool modifyValuesOnImport => true;
        public bool hasAttachment => false;
        public bool hasLine => false;
        public bool isBatch => true;
        public List<VPImportModifier> importModifiers { get; set; }
        public bool postBatchAfterInsert => false;

        public ARBLTemplate()
        {
            if (modifyValuesOnImport)
                importModifiers = new List<VPImportModifier>();
        }
        
        /// <summary>
        /// Returns null for null or empty Records; otherwise one multi-row INSERT per invoice.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<ArInvoiceVp> dataToInsert, string tempTableName, string importId)
        {
            List<ArInvoiceVp> dataTo =dataToInsert.Records;
            if (dataTo != null && dataTo.Count >= 1)
            {
                var insertStrings = new List<string>();
                int recordCounter = 1;

                // A single GroupBill modifier of "O" without a record number is added per call,
                // before any line modifiers.
                importModifiers.Add(new VPImportModifier(importId, (int)UploadColumnArBl.GroupBill, "O",true));
                foreach (var x in dataTo)
                {
                    insertStrings.Add(GenerateARBLInsertString(x, tempTableName));
                    // Record numbers count lines across all invoices; every line gets a GL-account
                    // modifier even when GlAccount is null, and repeats its invoice's bill type.
                    foreach (var y in x.ArInvoiceLines)
                    {
                        importModifiers.Add(new VPImportModifier(importId, recordCounter,(int)UploadColumnArBl.GlAcct, y.GlAccount, true));
                        if(x.RecType.HasValue)
                            importModifiers.Add(new VPImportModifier(importId, recordCounter, (int)UploadColumnArBl.BillType, x.RecType.ToString(), false));
                        recordCounter++;
                    }
                }
                return insertStrings;
            }
            return null;
        }

        private List<ArInvoiceVp> ConvertData(List<object> dataToInsert)
        {
            if (dataToInsert == null || !dataToInsert.Any())
                return null;
            return dataToInsert.OfType<ArInvoiceVp>().ToList();
        }

        /// <summary>
        /// Each tuple is type, company, description, total cost, line number and ServiceDbId,
        /// matching Col1–Col4, Col12 and Col13.
        /// </summary>
        private string GenerateARBLInsertString(ArInvoiceVp i, string tempTableName)
        {
            var sb = new StringBuilder();
            char comma = ',';
            var singleQuote = "'";


            sb.Clear();
            sb.Append("INSERT INTO " + tempTableName);
            sb.Append(" (Col1, Col2, Col3, Col4, Col12, Col13) VALUES ");

            var invoiceLines = i.ArInvoiceLines.ToList();
            foreach (var line in invoiceLines)
            {
                var lineNumber = invoiceLines.IndexOf(line) + 1;
                sb.Append(" (");
                sb.Append(singleQuote + recordType.ToString() + singleQuote);
                sb.Append(comma + i.Company);
                sb.Append(comma + singleQuote + (line.Description?.Replace("'", "''") ?? string.Empty) + singleQuote);
                sb.Append(comma + line.TotalCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append(comma + lineNumber);
                sb.Append(comma + i.ServiceDbId);                    //Note: Using Service ID because it's unique per record
                sb.Append("),");
            }
            // The trailing comma after the last tuple is dropped and the statement is closed with
            // a semicolon.
            sb.Length--;
            sb.Append(";");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a BatchSeq, not a KeyID: the first ARBL line in the sequence of the ARBH header
        /// whose invoice ends with this number.
        /// </summary>
        public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
            var arInvoiceVp = (ArInvoiceVp) obj;
	        return string.Format("SELECT TOP 1 BatchSeq FROM ARBL WHERE Co = {0} AND Mth = '{1}' AND BatchSeq = (SELECT BatchSeq FROM ARBH WHERE Co={0} AND Mth = '{1}' AND Invoice LIKE '%{2}')",
                arInvoiceVp.Company,
                batchMonth,
                arInvoiceVp.InvoiceNumber?.Replace("'", "''"));
        }

        public int GetConformedRecordNumber(object obj)
        {
            // ServiceDbId is the value written into Col13 of every line of the invoice.
            return ((ArInvoiceVp)obj).ServiceDbId;
        }

        // This record kind carries no attachment (hasAttachment is false), so it has no key
        // query to attach a document to.
        public string GenerateKeyFieldString(ViewpointDocument doc) => null;
    }
}
