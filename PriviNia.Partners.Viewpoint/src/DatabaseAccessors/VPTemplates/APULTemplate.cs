/*
 * Turns a list of AP invoice objects into SQL text for a staging table and records one import
 * modifier per staged line, carrying that line's pay type. GenerateInsertStringsAndModifiers keeps
 * only AP invoices through ConvertData and asks GenerateAPULInsertString for one string per
 * invoice, which can hold up to three INSERT statements. It then walks the invoice's lines in the
 * same order that text emits them, so each modifier's entry number matches its staged row. Lines
 * are grouped by LineType "1", "3" and "" unless the invoice uses cost center as reviewer group,
 * in which case every line goes into one INSERT in list order. importModifiers is created in the
 * constructor and keeps growing across calls on the same instance.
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
    /// <summary>
    /// Configured as a non-batch import with no attachment and no line flag, and with values
    /// modified on import, so callers read the modifiers gathered during insert generation.
    /// </summary>
    public class APULTemplate : IVPImportTemplate
    {
		public APULTemplate() 
		{
			// Nothing here or below clears this list, so calling GenerateInsertStringsAndModifiers
			// twice on one instance leaves both calls' modifiers in it.
			importModifiers = new List<VPImportModifier>();
		}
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

        /// <summary>
        /// Returns null, not an empty list, when the input is null or empty or holds no AP
        /// invoices; otherwise it returns one string per invoice in input order.
        /// </summary>
        public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
        {
            List<ViewpointApInvoice> invoices = ConvertData(dataToInsert);

            if (invoices != null && invoices.Count >= 1)
            {
                List<string> statements = new List<string>();

                // vEntry numbers every staged line across all invoices in insert order, starting at 1,
                // so the third staged line overall gets vEntry 3. It resets only per call, not per invoice.
                int vEntry = 1;
                foreach(var i in invoices)
                {
                    statements.Add(GenerateAPULInsertString(i, tempTableName));
                    foreach(var il in i.UseCostCenterAsReviewerGroup
                        ? i.InvoiceLines
                        : i.InvoiceLines.Where(l => l.LineType == "1")
                            .Concat(i.InvoiceLines.Where(l => l.LineType == "3"))
                            .Concat(i.InvoiceLines.Where(l => l.LineType == "")))
                    {
                        // The running vEntry ties this line's PayType to the staged row at the
                        // same position.
                        importModifiers.Add(new VPImportModifier(importId, vEntry, 265, il.PayType.ToString(), false, false));
                        vEntry++;
                    }
                }

                return statements;
            }
            return null;
        }

        /// <summary>
        /// Objects of other types are dropped without error. Null or empty input gives null, while
        /// input holding only other types gives an empty list, which the caller also treats as no
        /// data.
        /// </summary>
        private List<ViewpointApInvoice> ConvertData(List<object> dataToInsert)
        {
            if(dataToInsert == null || !dataToInsert.Any())
            {
                return null;
            }

            List<ViewpointApInvoice> invoices = new List<ViewpointApInvoice>();

            foreach(var obj in dataToInsert)
            {
                if(obj is ViewpointApInvoice)
                {
                    invoices.Add((ViewpointApInvoice)obj);
                }
            }
            return invoices;
        }

        private string GenerateAPULInsertString(ViewpointApInvoice i, string tempTableName)
        {
            StringBuilder sb = new StringBuilder();

            // In the grouped path each INSERT is emitted only if its group has lines, with "; "
            // between them. An invoice with no lines of type "1", "3" or "" yields an empty
            // string.
            if (!i.UseCostCenterAsReviewerGroup)
            {
				// ITEM LINES
				var itemLines = i.InvoiceLines.Where(il => il.LineType == "1").ToList();
				if (itemLines.Any())
				{
					sb.Append("INSERT INTO " + tempTableName);
					// Values are appended by position against this list, so each optional field's
					// else branch must add exactly as many NULLs as its if branch adds values.
					// Col8 receives PhaseGroup because it is listed after Col11.
					sb.Append(" (Col1, Col2, Col3, Col4, Col6, Col7, Col9, Col10, Col11, Col8, Col12, Col27, Col30, Col31, Col32, Col34, Col35, Col36) VALUES ");
					foreach (var ii in itemLines)
					{
						sb.Append(" (");
						sb.Append("'" + recordType.ToString() + "'");
						sb.Append("," + i.Id.ToString());
						sb.Append("," + i.company.ToString());
						sb.Append("," + 1.ToString());
						sb.Append("," + ii.LineNumber.ToString());
						sb.Append(",'" + ii.Description.Replace("'", "''") + "'");
						// JobCompany and JobNumber are written or nulled together, decided by
						// JobNumber alone. JobCompany is quoted as text.
						if (!string.IsNullOrWhiteSpace(ii.JobNumber))
						{
							sb.Append(",'" + ii.JobCompany.ToString() + "'");
							sb.Append(",'" + ii.JobNumber.Replace("'", "''") + "'");
						}
						else
						{
							sb.Append(", NULL");
							sb.Append(", NULL");
						}
						// PhaseNumber decides both columns, so PhaseGroup is written only
						// alongside a phase.
						if (ii.PhaseNumber != null && !string.IsNullOrWhiteSpace(ii.PhaseNumber))
						{
							sb.Append(",'" + ii.PhaseNumber.Replace("'", "''") + "'");
							sb.Append("," + ii.PhaseGroup.ToString());
						}
						else
						{
							sb.Append(", NULL");
							sb.Append(", NULL");
						}
						if (ii.CostType.HasValue)
						{
							// CostType is nullable, so ToString on it gives the underlying number
							// unquoted.
							sb.Append("," + ii.CostType.ToString());
						}
						else
						{
							sb.Append(", NULL");
						}
						if (!string.IsNullOrWhiteSpace(ii.ReviewerGroup))
						{
							sb.Append(",'" + ii.ReviewerGroup.Replace("'", "''") + "'");
						}
						else
						{
							sb.Append(", NULL");
						}
						sb.Append(",'" + ii.UnitOfMeasure.Replace("'", "''") + "'");
						// InvariantCulture keeps '.' as the decimal mark, so 12.5 is never written
						// as 12,5, which SQL would read as two values.
						sb.Append("," + ii.QuantityShipped.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.UnitPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.ExtendedPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.MiscellaneousAmount.ToString(CultureInfo.InvariantCulture));
						// Every row closes with a literal 'N' in Col36.
						sb.Append(",'N'");
						sb.Append("),");
					}
					// Removes the comma after the last row tuple, so "(a),(b)," becomes "(a),(b)"
					// before the terminator.
					sb.Length--;
					sb.Append("; ");
				}

				//EXPENSE LINES
				var expenseLines = i.InvoiceLines.Where(il => il.LineType == "3").ToList();
				if (expenseLines != null && expenseLines.Any())
				{
					sb.Append("INSERT INTO " + tempTableName);
					// Expense rows carry the literal 3 in Col4 and the GL account in Col29, with
					// no job, phase or cost type columns.
					sb.Append(" (Col1, Col2, Col3, Col4, Col6, Col7, Col29, Col27, Col30, Col31, Col32, Col34, Col35, Col36) VALUES ");
					foreach (var ii in expenseLines)
					{
						sb.Append(" (");
						sb.Append("'" + recordType.ToString() + "'");
						sb.Append("," + i.Id.ToString());
						sb.Append("," + i.company.ToString());
						sb.Append("," + 3.ToString());
						sb.Append("," + ii.LineNumber.ToString());
						sb.Append(",'" + ii.Description.Replace("'", "''") + "'");
						if (!string.IsNullOrWhiteSpace(ii.GLAccount))
						{
							sb.Append(",'" + ii.GLAccount.Replace("'", "''") + "'");
						}
						else
						{
							sb.Append(", NULL");
						}
						if (!string.IsNullOrWhiteSpace(ii.ReviewerGroup))
						{
							sb.Append(",'" + ii.ReviewerGroup.Replace("'", "''") + "'");
						}
						else
						{
							sb.Append(", NULL");
						}
						sb.Append(",'" + ii.UnitOfMeasure.Replace("'", "''") + "'");
						sb.Append("," + ii.QuantityShipped.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.UnitPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.ExtendedPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.MiscellaneousAmount.ToString(CultureInfo.InvariantCulture));
						sb.Append(",'N'");
						sb.Append("),");
					}
					sb.Length--;
					sb.Append("; ");
				}

				// RETAINAGE LINES
				var retainageLines = i.InvoiceLines.Where(il => il.LineType == "").ToList();
				if (retainageLines != null && retainageLines.Any())
				{
					sb.Append("INSERT INTO " + tempTableName);
					// Retainage rows have no Col4, so no line-type literal is staged for them;
					// LineNumber goes straight into Col6.
					sb.Append(" (Col1, Col2, Col3, Col6, Col7, Col27, Col30, Col31, Col32, Col34, Col35, Col36) VALUES ");
					foreach (var ii in retainageLines)
					{
						sb.Append(" (");
						sb.Append("'" + recordType.ToString() + "'");
						sb.Append("," + i.Id.ToString());
						sb.Append("," + i.company.ToString());
						sb.Append("," + ii.LineNumber.ToString());
						sb.Append(",'" + ii.Description.Replace("'", "''") + "'");
						if (!string.IsNullOrWhiteSpace(ii.ReviewerGroup))
						{
							sb.Append(",'" + ii.ReviewerGroup.Replace("'", "''") + "'");
						}
						else
						{
							sb.Append(", NULL");
						}
						sb.Append(",'" + ii.UnitOfMeasure.Replace("'", "''") + "'");
						sb.Append("," + ii.QuantityShipped.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.UnitPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.ExtendedPrice.ToString(CultureInfo.InvariantCulture));
						sb.Append("," + ii.MiscellaneousAmount.ToString(CultureInfo.InvariantCulture));
						sb.Append(",'N'");
						sb.Append("),");
					}
					sb.Length--;
					sb.Append("; ");
				}
			}
            else
            {
				// Every line, whatever its LineType, is staged here with Col4 set to 1. The
				// modifier loop walks InvoiceLines in this same unfiltered order.
				sb.Append("INSERT INTO " + tempTableName);
				sb.Append(" (Col1, Col2, Col3, Col4, Col6, Col7, Col27, Col30, Col31, Col32, Col34, Col35, Col36) VALUES ");
				foreach (var ii in i.InvoiceLines)
				{
					sb.Append(" (");
					sb.Append("'" + recordType.ToString() + "'");
					sb.Append("," + i.Id.ToString());
					sb.Append("," + i.company.ToString());
					sb.Append("," + 1.ToString());
					sb.Append("," + ii.LineNumber.ToString());
					sb.Append(",'" + ii.Description.Replace("'", "''") + "'");
					// Unlike the grouped path, ReviewerGroup has no NULL branch here and is always
					// quoted.
					sb.Append(",'" + ii.ReviewerGroup.Replace("'", "''") + "'");
					sb.Append(",'" + ii.UnitOfMeasure.Replace("'", "''") + "'");
					sb.Append("," + ii.QuantityShipped.ToString(CultureInfo.InvariantCulture));
					sb.Append("," + ii.UnitPrice.ToString(CultureInfo.InvariantCulture));
					sb.Append("," + ii.ExtendedPrice.ToString(CultureInfo.InvariantCulture));
					sb.Append("," + ii.MiscellaneousAmount.ToString(CultureInfo.InvariantCulture));
					sb.Append(",'N'");
					sb.Append("),");
				}
				sb.Length--;
				sb.Append(";");
			}
			return sb.ToString();
        }


		/// <summary>
		/// Looks up the first APUL row for the header whose APRef equals the invoice Number in the
		/// same company and month. batchMonth is interpolated with DateTime's default ToString, so
		/// its text follows the current culture.
		/// </summary>
		public string GetRecordSearchString(object obj, DateTime batchMonth)
        {
			var i = (ViewpointApInvoice)obj;
			return $@"SELECT TOP 1 KeyID FROM APUL WHERE APCo={i.company} AND UIMth = '{batchMonth}' AND UISeq=(SELECT UISeq FROM APUI WHERE APCo={i.company} AND UIMth = '{batchMonth}' AND APRef ='{i.Number?.Replace("'", "''")}') AND UIMth = '{batchMonth}'";
        }

        /// <summary>
        /// Returns the same Id that the insert text stages in Col2.
        /// </summary>
        public int GetConformedRecordNumber(object obj)
        {
            return ((ViewpointApInvoice)obj).Id;
        }

        // This record kind carries no attachment (hasAttachment is false), so it has no key
        // query to attach a document to.
        public string GenerateKeyFieldString(ViewpointDocument doc) => null;
    }
}
