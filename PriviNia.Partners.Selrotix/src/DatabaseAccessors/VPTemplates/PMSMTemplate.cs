/*
 * Turns a batch of submittal records into one SQL INSERT statement per record, aimed at a
 * temporary import table. It also exposes fixed PMSM import settings (form, template, table name
 * and stored procedures) with no attachments, lines or batching. GenerateInsertStringsAndModifiers
 * walks the batch's Records and passes each one to GeneratePMSMInsertString, which builds the
 * statement text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
	public class PMSMTemplate : IVPImportTemplate<Submittal>
	{
		public ViewpointBillType recordType => ViewpointBillType.PMSM;
		public string formName => "PMSubmittal";
		public string templateName => "VelrilinPMSM";
		public string tableName => "PMSM";
		public bool hasAttachment => false;
		public bool hasLine => false;
		public bool isBatch => false;

		public string GenerateKeyFieldString(ViewpointDocument doc)
		{
			throw new NotImplementedException();
		}

		public string importDefaultsProc => "bspIMViewpointDefaultsPMSM";

		public string importUploadProc => "bspIMUploadDirect";

		public bool modifyValuesOnImport => false;

		public List<VPImportModifier> importModifiers { get; set; }

		public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<Submittal> dataToInsert, string tempTableName, string importId)
		{
			var recList = dataToInsert.Records;
			// A null record list returns null rather than an empty list.
			if (recList == null) return null;
			var insertStrings = recList.Select(rec => GeneratePMSMInsertString(rec, tempTableName))
				.ToList();
			return insertStrings;
		}

		private string GeneratePMSMInsertString(Submittal rec, string tempTableName)
		{
			// Each text value is added as a comma-led quoted literal. A null value becomes ''
			// because string.Format writes a null argument as empty text.
			string strFormat = ", '{0}' ";
			var m_sb = new StringBuilder();
			m_sb.Clear();
			m_sb.Append("INSERT INTO " + tempTableName);
			m_sb.Append(" (Col1, Col2, Col4, Col5, Col6, Col7, Col8) VALUES (");
			// Company goes in unquoted as the first value, so the comma-led format on later values
			// keeps the list well formed.
			m_sb.Append(rec.Company);
			// Doubling apostrophes keeps a value such as O'Neil inside its literal as 'O''Neil'.
			m_sb.Append(string.Format(strFormat, rec.ProjectNumber.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, rec.SubmittalType?.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, rec.PhaseCode?.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, rec.Notes?.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, rec.Status?.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, rec.DateRecd));
			m_sb.Append("),");
			m_sb.Length -= 1; // strip off trailing comma
			m_sb.Append(";");
			return m_sb.ToString();
		}

		public string GetRecordSearchString(object obj, DateTime batchMonth)
		{
			return "";
		}

		public int GetConformedRecordNumber(object obj)
		{
			// The object is cast to Submittal, so passing any other type throws.
			return ((Submittal)obj).ServiceDbId;
		}
	}
}
