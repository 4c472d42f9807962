/*
 * Describes one import record type: fixed names of the stored procedures, template, form and table
 * that the importer passes to the database, and the SQL text that loads and later finds invoice
 * records. GenerateInsertStringsAndModifiers keeps only the ViewpointApInvoice items from the
 * input and turns each into one INSERT statement for the temp table. GetRecordSearchString and
 * GenerateKeyFieldString build SELECT KeyID queries that find a stored record by company, month
 * and reference number.
 */
using PriviNia.Partners.Viewpoint.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
	public class APUITemplate : IVPImportTemplate
	{
		public ViewpointBillType recordType { get { return ViewpointBillType.APUI; } }
		public string formName { get { return "APUnappInv"; } }
		public string importDefaultsProc { get { return "vspIMViewpointDfltsAPUnappInv"; } }
		public string templateName { get { return "VelrilinAPUI"; } }
		public string importUploadProc { get { return "vspIMUploadHeaderDetailDirect"; } }
		public string tableName { get { return "APUI"; } }
		public bool modifyValuesOnImport { get { return false; } }
		public bool hasAttachment { get { return true; } }
		public bool hasLine { get { return true; } }
		public bool isBatch { get { return false; } }
		public bool postBatchAfterInsert { get { return false; } }

		public List<VPImportModifier> importModifiers { get; set; }

		/// <summary>
		/// Returns null when the input is null or empty, or holds no ViewpointApInvoice. Otherwise
		/// it returns one statement per invoice, in input order.
		/// </summary>
		public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
		{
			var data = ConvertData(dataToInsert);
			if (data == null || data.Count < 1)
			{
				return null;
			}

			var stringsToReturn = new List<string>();
			foreach (var i in data)
			{
				stringsToReturn.Add(GenerateAPUIInsertString(i, tempTableName));
			}

			return stringsToReturn;
		}

		private string GenerateAPUIInsertString(ViewpointApInvoice i, string tempTableName)
		{
			var builder = new StringBuilder();
			var comma = ',';
			var apos = "'";
			// Optional columns are appended in the order Col11, Col8, Col9. The values further
			// down must follow the same order and the same conditions. For example, with an empty
			// ReviewerGroup and only InvoiceDate set, the statement ends "Col21, Col8) VALUES(...,
			// VendorGroup, 'date')".
			builder.Append($"INSERT INTO {tempTableName} (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col12, Col18, Col21");
			if (!string.IsNullOrWhiteSpace(i.ReviewerGroup)) { builder.Append(", Col11"); }
			if (i.InvoiceDate.HasValue) { builder.Append(", Col8"); }
			if (i.DueDate.HasValue) { builder.Append(", Col9"); }
			builder.Append(") VALUES( ");
			builder.Append($"{apos}{recordType.ToString()}{apos}");
			builder.Append($"{comma}{i.Id.ToString()}");
			builder.Append($"{comma}{i.company.ToString()}");
			// ToShortDateString formats the date with the current culture's short date pattern.
			builder.Append($"{comma}{apos}{i.batchMonth.Value.ToShortDateString()}{apos}");
			builder.Append($"{comma}{i.VendorNumber.ToString()}");
			// Single quotes are doubled so the text stays one SQL literal: O'Neil becomes
			// 'O''Neil'.
			builder.Append($"{comma}{apos}{i.Number.Replace("'", "''")}{apos}");
			builder.Append($"{comma}{apos}{i.Description.Replace("'","''") }{apos}");
			// The invariant culture keeps '.' as the decimal separator, so 1234.5 is written as
			// 1234.5 even under a culture that uses a comma.
			builder.Append($"{comma}{Convert.ToString(i.Amount, CultureInfo.InvariantCulture)}");
			builder.Append($"{comma}{apos}N{apos}");
			builder.Append($"{comma}{i.VendorGroup.ToString()}");
			if (!string.IsNullOrWhiteSpace(i.ReviewerGroup)) { builder.Append($"{comma}{apos}{i.ReviewerGroup.Replace("'", "''")}{apos}"); }
			if (i.InvoiceDate.HasValue) { builder.Append($"{comma}{apos}{i.InvoiceDate.Value.ToShortDateString()}{apos}"); }
			if (i.DueDate.HasValue) { builder.Append($"{comma}{apos}{i.DueDate.Value.ToShortDateString()}{apos}"); }
			builder.Append($")");
			
			return builder.ToString();
		}

		private List<ViewpointApInvoice> ConvertData(List<object> dataToInsert)
		{
			if (dataToInsert == null || !dataToInsert.Any())
			{
				return null;
			}

			var convertedData = new List<ViewpointApInvoice>();

			foreach (var i in dataToInsert)
			{
				// Items of any other type are dropped without notice.
				if (i is ViewpointApInvoice)
				{
					convertedData.Add((ViewpointApInvoice)i);
				}
			}
			return convertedData;
		}

		/// <summary>
		/// Throws InvalidCastException if obj is not a ViewpointApInvoice. The month comes from the
		/// batchMonth argument, not from the invoice, and a null Number gives APRef = ''.
		/// </summary>
		public string GetRecordSearchString(object obj, DateTime batchMonth)
		{
			var inv = (ViewpointApInvoice)obj;
			return $"SELECT KeyID FROM APUI WHERE APCo = {inv.company} AND UIMth = '{batchMonth.ToShortDateString()}' AND APRef = '{inv.Number?.Replace("'", "''")}'";
		}

		/// <summary>
		/// This is the same Id that is written into Col2 of the insert.
		/// </summary>
		public int GetConformedRecordNumber(object obj)
		{
			var doc = (ViewpointApInvoice)obj;
			return doc.Id;
		}

		/// <summary>
		/// ConformedNumber is turned into a string before quotes are doubled, so null gives ''.
		/// BatchMonth must have a value, or .Value throws.
		/// </summary>
		public string GenerateKeyFieldString(ViewpointDocument doc)
		{
			return $"SELECT KeyID FROM APUI WHERE APCo = {doc.Company} AND UIMth = '{doc.BatchMonth.Value.ToShortDateString()}' AND APRef = '{$"{doc.ConformedNumber}".Replace("'", "''")}'";
		}
	}
}
