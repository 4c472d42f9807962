/*
 * Stages AR invoice lines as one multi-row INSERT per invoice and gathers import modifiers as it
 * goes. One modifier without a group is added once per call. Then, for each line, a GL account
 * modifier and an optional RecType modifier share a running group number that continues across
 * invoices in input order. The template shares templateName, importDefaultsProc and
 * importUploadProc with the ARBH header template, and both stage the invoice Id so that lines and
 * header carry the same number.
 */
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public class ARBLTemplate : IVPImportTemplate
    {
		public ARBLTemplate()
		{
			if (modifyValuesOnImport)
				importModifiers = new List<VPImportModifier>();
		}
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

        public bool postBatchAfterInsert => false;

		public List<VPImportModifier> importModifiers { get; set; }

        public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
        {
            List<ViewpointArInvoice> invoices = ConvertData(dataToInsert);

            if (invoices != null && invoices.Count >= 1)
            {
                List<string> statements = new List<string>();
                // The group counter is per call, not per invoice: an invoice with two lines takes
                // groups 1 and 2, and the next invoice's first line takes 3.
                var importGroup = 1;					
				// Added before the loop, so it appears once per call regardless of how many
				// invoices or lines follow.
				importModifiers.Add(new VPImportModifier(importId, 35, "O", true, false));
				foreach (var i in invoices)
                {					
					statements.Add(GenerateARBLInsertString(i, tempTableName));
					//Add Account Modifier for each Line
					foreach (var livp in i.InvoiceLines)
					{
						importModifiers.Add(new VPImportModifier(importId, importGroup, 50, livp.GLAccount, true, false));
						// RecType belongs to the invoice, so the same value is repeated under each
						// of its lines' groups.
						if (i.RecType.HasValue)
							importModifiers.Add(new VPImportModifier(importId, importGroup, 30, i.RecType.ToString(), false, false));
						importGroup++;
					}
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

        private string GenerateARBLInsertString(ViewpointArInvoice i, string tempTableName)
        {
			StringBuilder sb = new StringBuilder();

			char comma = ',';
			string apostrophe = "'";		

			//BEGIN ARBL LINE
			sb.Clear();
			sb.Append("INSERT INTO " + tempTableName);
			// By position: record type, company, description, ExtendedPrice in Col4, LineNumber in
			// Col12 and the invoice Id in Col13.
			sb.Append(" (Col1, Col2, Col3, Col4, Col12, Col13) VALUES ");

			foreach(var l in i.InvoiceLines)
			{
				sb.Append(" (");
				sb.Append(apostrophe + recordType.ToString() + apostrophe);					
				sb.Append(comma + i.company.ToString());					
				sb.Append(comma + apostrophe + l.Description.Replace("'", "''") + apostrophe);					
				// InvariantCulture keeps '.' as the decimal mark so the amount stays one SQL
				// value.
				sb.Append(comma + l.ExtendedPrice.ToString(CultureInfo.InvariantCulture));					
				sb.Append(comma + l.LineNumber.ToString());					
				sb.Append(comma + i.Id.ToString());

				sb.Append("),");
			}
			// Drops the comma after the last tuple before the terminating semicolon.
			sb.Length--;
			sb.Append(";");

			return sb.ToString();				
        }

        /// <summary>
        /// Returns BatchSeq rather than KeyID, with the same suffix-style Invoice match as the
        /// header lookup.
        /// </summary>
        public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
            var i = (ViewpointArInvoice)obj;
            // The inner query may match several headers; the first matching line is returned.
            return $@"SELECT TOP 1 BatchSeq FROM ARBL WHERE Co = {i.company} AND Mth = '{batchMonth}' AND BatchSeq IN (SELECT BatchSeq FROM ARBH WHERE Co={i.company} AND Mth = '{batchMonth}' AND Invoice LIKE '%{i.Number?.Replace("'", "''")}')";
        }

        public int GetConformedRecordNumber(object obj)
        {
            return ((ViewpointArInvoice)obj).Id;
        }

        // This record kind carries no attachment (hasAttachment is false), so it has no key
        // query to attach a document to.
        public string GenerateKeyFieldString(ViewpointDocument doc) => null;
    }
}
