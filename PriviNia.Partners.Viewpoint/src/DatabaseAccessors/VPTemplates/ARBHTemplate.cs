/*
 * Stages one AR invoice header per invoice as a single-row INSERT into a staging table. For
 * invoices that carry RecType it also adds an import modifier keyed by the invoice's 1-based
 * position in the call. The template exposes validation and post procedure names for batch
 * handling but does not post after insert. GetRecordSearchString and GenerateKeyFieldString build
 * later lookups of the staged header: the first by invoice-number suffix, the second by batch id
 * and sequence taken from a document.
 */
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public class ARBHTemplate : IVPImportTemplate, IVPBatchTemplate
    {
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

        public bool postBatchAfterInsert => false;

        public string batchPostProc => "bspARBHPost";

        public string batchValidationProc => "bspARBHVal";

        public string module => "AR";

		public ARBHTemplate()
		{
			// modifyValuesOnImport is the constant true, so the list is always created.
			if (modifyValuesOnImport)
				importModifiers = new List<VPImportModifier>();
		}

		public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
		{
            List<ViewpointArInvoice> invoices = ConvertData(dataToInsert);

			if (invoices != null && invoices.Count >= 1)
            {
				// importGroup advances for every invoice even when no modifier is added, so the
				// third invoice keeps group 3 whether or not earlier ones had RecType.
				var importGroup = 1;
                var statements = new List<string>();
				
				foreach (var i in invoices)
				{
					statements.Add(GenerateARBHInsertString(i, tempTableName));
					if (i.RecType.HasValue)
						importModifiers.Add(new VPImportModifier(importId, importGroup, 70, i.RecType.ToString(), false, false));
					
					importGroup++;					
				}

                return statements;
            }
            return null;
        }

        private List<ViewpointArInvoice> ConvertData(List<object> dataToInsert)
        {
            if(dataToInsert == null || !dataToInsert.Any())
            {
                return null;
            }

            var invoices = new List<ViewpointArInvoice>();

            foreach(var obj in dataToInsert)
            {
                if(obj is ViewpointArInvoice)
                {
                    invoices.Add((ViewpointArInvoice)obj);
                }
            }
            return invoices;
        }

		private string GenerateARBHInsertString(ViewpointArInvoice i, string tempTableName)
		{
			StringBuilder sb = new StringBuilder();

			char comma = ',';
			string apostrophe = "'";

			//BEGIN ARBH LINE
			sb.Clear();
			sb.Append("INSERT INTO " + tempTableName);
			// Values follow this column order, so CustomerGroup goes to Col11 and Number to Col4.
			sb.Append(" (Col1, Col2, Col3, Col11, Col4, Col5, Col8, Col10) VALUES (");
			sb.Append(apostrophe + recordType.ToString() + apostrophe);
			sb.Append(comma + i.company.ToString());
			sb.Append(comma + i.CustomerNumber.ToString());
			sb.Append(comma + i.CustomerGroup.ToString());
			sb.Append(comma + apostrophe + i.Number.Replace("'", "''") + apostrophe);
			sb.Append(comma + apostrophe + i.Description.Replace("'", "''") + apostrophe);

			// Without a batch month, the first day of the current month is used. Both paths format
			// with ToShortDateString, which follows the current culture.
			if (i.batchMonth.HasValue)
				sb.Append(comma + apostrophe + i.batchMonth.Value.ToShortDateString() + apostrophe);
			else
				sb.Append(comma + apostrophe + new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).ToShortDateString() + apostrophe);

			// The invoice Id lands in Col10; GetConformedRecordNumber returns the same value.
			sb.Append(comma + i.Id.ToString());

			sb.Append(")");

			return sb.ToString();
		}

		public List<VPImportModifier> importModifiers { get; set; }

        public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
            var i = (ViewpointArInvoice)obj;
            // LIKE '%Number' matches any invoice ending with Number, so "123" also matches "00123"
            // and "A123", and several KeyIDs can come back.
            return $@"SELECT KeyID FROM ARBH WHERE Co = {i.company} AND Mth = '{batchMonth}' AND Invoice LIKE '%{i.Number?.Replace("'", "''")}'";
        }

        public int GetConformedRecordNumber(object obj)
        {
            return ((ViewpointArInvoice)obj).Id;
        }

        public string GenerateKeyFieldString(ViewpointDocument doc)
        {
			if (doc == null)
				return null;
			// A null document gives null. A document whose BatchMonth has no value makes .Value
			// throw.
			return $"SELECT KeyID FROM ARBH WHERE Co = {doc.Company} AND Mth = '{doc.BatchMonth.Value.ToShortDateString()}' AND BatchId = {doc.BatchNumber} AND BatchSeq = {doc.ImportSequenceNumber}";
        }
    }
}
