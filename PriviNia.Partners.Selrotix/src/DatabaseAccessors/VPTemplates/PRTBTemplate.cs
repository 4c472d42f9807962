/*
 * Stages time entries for a PR import with fixed form, template and table names and the import
 * defaults and upload procedures. GenerateInsertStringsAndModifiers first walks the records to add
 * modifiers keyed by each record's 1-based position. These set company, pay company, payroll
 * department, wage override, rate, pay end date, pay group and, for entries with a job, the shift
 * company. It then builds one single-row INSERT per record in the same order. Modifiers collect on
 * the importModifiers list, which the constructor creates empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
	public class PRTBTemplate : IVPImportTemplate<TimeEntry>
	{
		public ViewpointBillType recordType => ViewpointBillType.PRTB;
		public string formName => "PRTimeCards";
		public string templateName => "DATAMAX";
		public string tableName => "PRTB";
		public bool hasAttachment => false;
		public bool hasLine => false;
		public bool isBatch => true;

		public string GenerateKeyFieldString(ViewpointDocument doc)
		{
			throw new NotImplementedException();
		}

		public string importDefaultsProc => "bspIMBidtekDefaultsPRTB";
		public string importUploadProc => "bspIMUpload";
		public bool modifyValuesOnImport => true;
		public List<VPImportModifier> importModifiers { get; set; }

		public PRTBTemplate()
		{
			importModifiers = new List<VPImportModifier>{};
		}

		public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<TimeEntry> dataToInsert, string tempTableName, string importId)
		{
			var recList = dataToInsert.Records;
			int i = 1;
			foreach (var rec in recList)
			{
				// Identifier 0 passes the constructor check, which rejects only negative values.
				// This is the one modifier here that sets modifyBeforeFormatting to true.
				importModifiers.Add(new VPImportModifier(importId, i, 0, rec.Employee.Company.ToString(), false, true));
				importModifiers.Add(new VPImportModifier(importId, i, 75, rec.Employee.PRCompany.ToString())); //sets paycompany
				importModifiers.Add(new VPImportModifier(importId, i, 160, rec.Employee.PayrollDepartment?.Replace("'", "''"), true)); //sets payroll Dept
				importModifiers.Add(new VPImportModifier(importId, i, 170, "Y", true)); //set wage overide
				// No rate modifier is added for a zero or negative rate.
				if (rec.Rate > 0)
					importModifiers.Add(new VPImportModifier(importId, i, 200, rec.Rate.ToString()));
				// ToShortDateString drops the time part and follows the current culture's short
				// date pattern.
				importModifiers.Add(new VPImportModifier(importId, i, 28, rec.PayrollEndDate.ToShortDateString(), true)); //set payenddate.no time
				importModifiers.Add(new VPImportModifier(importId, i, 27, rec.Employee.PayrollGroup.ToString())); //set paygroup
				//let's set shift.
				int? shiftCompany = null;
				// shiftCompany is non-null exactly when the entry has a job, so entries without a
				// job get no shift modifier.
				if (rec.Job != null)
					shiftCompany = rec.Job.Company;
				if (shiftCompany != null)
					importModifiers.Add(new VPImportModifier(importId, i, 55, shiftCompany?.ToString(), false, false));

				i++;
			}
			var insertStrings = recList.Select(t => GeneratePRTBInsertStrings(t, tempTableName))
				.ToList();
			return insertStrings;
		}

		private string GeneratePRTBInsertStrings(TimeEntry rec, string tempTableName)
		{
			var m_sb = new StringBuilder();
			string strFormat = ", '{0}' ";
			string intFormat = ", {0}";
			m_sb.Clear();
			m_sb.Append("INSERT INTO " + tempTableName);
			// Six values fill Col1, Col2, Col12, Col13, Col17 and Col18 in that order.
			m_sb.Append(" (Col1, Col2, Col12, Col13, Col17, Col18) VALUES ");
			m_sb.Append(" (");
			m_sb.Append($" {rec.Employee.EmployeeCode}");
			m_sb.Append(string.Format(strFormat, rec.Date));
			// With no job the value is null, and the column gets empty quotes.
			m_sb.Append(string.Format(strFormat, rec.Job?.JobCode.Replace("'", "''")));
			m_sb.Append(string.Format(strFormat, (rec.JobPhase?.PhaseCode ?? rec.Phase?.PhaseCode ?? rec.PhaseCode)?.Replace("'", "''")));
			// An entry without an earnings code is inserted with code 1.
			m_sb.Append(string.Format(intFormat, rec.EarningsCode ?? 1));
			m_sb.Append(string.Format(intFormat, rec.Hours));
			// The comma written here is stripped just below and replaced with a semicolon, so each
			// string ends with ");".
			m_sb.Append("),");
			int pos = m_sb.Length;
			m_sb.Length = pos - 1; // strip off trailing comma
			m_sb.Append(";");
			return m_sb.ToString();
		}

		public string GetRecordSearchString(object obj, DateTime batchMonth)
		{
			return "";
		}

		public int GetConformedRecordNumber(object obj)
		{
			throw new NotImplementedException();
		}
	}
}
