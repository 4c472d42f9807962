/*
 * Stages equipment usage records as one single-row INSERT each. Modifiers are keyed by each
 * record's own ImportSequenceNumber rather than by a counter. One undated-group modifier holding
 * today's date is added per call before the per-record ones. No records gives an empty list rather
 * than null, and the batch is flagged to be posted after insert. GetRecordSearchString returns an
 * empty string for this record kind.
 */
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
	public class EMBFTemplate : IVPBatchTemplate, IVPImportTemplate
	{
		public ViewpointBillType recordType => ViewpointBillType.EMBF;

		public string formName => "EMUsePosting";

		public string templateName => "PT EM Use";

		public string tableName => "EMBF";

		public bool modifyValuesOnImport => true;

		public bool hasAttachment => false;

		public bool hasLine => false;

		public bool isBatch => true;

		public bool postBatchAfterInsert => true;

		public List<VPImportModifier> importModifiers { get; set; }

		public string batchPostProc => "bspEMBFPost_Usage";
		public string batchValidationProc => "bspEMBFVal_Usage";
		public string module => "EM";


		public string importDefaultsProc => "bspIMBidtekDefaultsEMBFUsage";

		public string importUploadProc => "bspIMUpload";

		public EMBFTemplate()
		{
			importModifiers =  new List<VPImportModifier>();
		}

		/// <summary>
		/// Input that holds only other types gives an empty records list, so no statements are
		/// built, yet the date modifier is still added.
		/// </summary>
		public List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId)
		{
			// Null or empty input makes records null, and no statements are
			// generated.
			List<EMBFRecord> records = convertData(dataToInsert);

			if (records == null)
			{
				return new List<string>();
			}

			var statements = new List<string>();

			// Today's date via ToShortDateString follows the current culture.
			importModifiers.Add(new VPImportModifier(importId, 135, DateTime.Today.ToShortDateString(), true, true));

			foreach (var r in records)
			{
				statements.Add(GenerateEMBFInsertString(r, tempTableName));

				if(!string.IsNullOrWhiteSpace(r.OffsetAccount))
				{
					// Added only when OffsetAccount has text; quotes are doubled as in the insert
					// text.
					importModifiers.Add(new VPImportModifier(importId, r.ImportSequenceNumber, 155, r.OffsetAccount.Replace("'", "''"), true, false));
				}

				// These revenue values use the default ToString, so their text follows the current
				// culture.
				importModifiers.Add(new VPImportModifier(importId, r.ImportSequenceNumber, 165, r.RevenueTimeUnits.ToString(), false, false));
				importModifiers.Add(new VPImportModifier(importId, r.ImportSequenceNumber, 180, r.RevenueRate.ToString(), false, false));
				importModifiers.Add(new VPImportModifier(importId, r.ImportSequenceNumber, 185, r.RevenueDollars.ToString(), false, false));



				// The cost type modifier is added only when JCCostType has a value.
				if (r.JCCostType.HasValue)
				{
					importModifiers.Add(new VPImportModifier(importId, r.ImportSequenceNumber, 85, r.JCCostType.ToString(), false, false));
				}
			}

			return statements;
		}

		/// <summary>
		/// A null record throws ArgumentNullException outside the try. Any other failure, such as a
		/// null JobNumber making Replace throw, is rethrown with the record's properties text and
		/// the original as inner exception.
		/// </summary>
		private string GenerateEMBFInsertString(EMBFRecord rec, string tempTableName)
		{
			if (rec == null)
				throw new ArgumentNullException("rec");

			try
			{
				StringBuilder sb = new StringBuilder();
				string strFormat = ", '{0}' ";
				string numFormat = ", {0}";

				// Builds month/1/year by hand, so March gives "3/1/" followed by the year,
				// whatever the current culture.
				string mth = DateTime.Today.Month.ToString() + "/1/" + DateTime.Today.Year.ToString();

				sb.Append("INSERT INTO " + tempTableName);
				sb.Append(" (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col8) VALUES (");


				// By position: JobCompany unquoted in Col1, then JobNumber, PhaseNumber, Company
				// unquoted, Equipment, Revenuecode, TimeUnitOfMeasure and the month in Col8.
				sb.Append(rec.JobCompany.ToString());
				sb.Append(string.Format(strFormat, rec.JobNumber.Replace("'", "''")));
				sb.Append(string.Format(strFormat, rec.PhaseNumber.Replace("'", "''")));
				sb.Append(string.Format(numFormat, rec.Company.ToString()));
				sb.Append(string.Format(strFormat, rec.Equipment.Replace("'", "''")));
				// A null Revenuecode still goes through strFormat, so it is written quoted as
				// 'NULL'.
				sb.Append(string.Format(strFormat, rec.Revenuecode != null ? rec.Revenuecode.Replace("'", "''") : "NULL"));
				sb.Append(string.Format(strFormat, rec.TimeUnitOfMeasure.Replace("'", "''")));
				sb.Append(string.Format(strFormat, mth));

				sb.Append(")");
				return sb.ToString();
			}
			catch (Exception ex)
			{
				string recordProperties = rec.PropertiesToString();
				throw new Exception("Failed to generate insert string for object: " + recordProperties, ex);
			}

		}

		private List<EMBFRecord> convertData(List<object> dataToInsert)
		{
			if (dataToInsert == null || dataToInsert.Count < 1)
			{
				return null;
			}

			List<EMBFRecord> recs = new List<EMBFRecord>();

			foreach (var rec in dataToInsert)
			{
				if (rec is EMBFRecord)
				{
					recs.Add((EMBFRecord)rec);
				}
			}
			return recs;
		}

		/// <summary>
		/// This record kind has no lookup query, so callers get an empty string.
		/// </summary>
		public string GetRecordSearchString(object obj, DateTime batchMonth)
		{
			return "";
		}

		/// <summary>
		/// Casts back to EMBFRecord, so passing any other type throws InvalidCastException.
		/// </summary>
		public int GetConformedRecordNumber(object obj)
		{
			return ((EMBFRecord)obj).Id;
		}

		// This record kind carries no attachment (hasAttachment is false), so it has no key
		// query to attach a document to.
		public string GenerateKeyFieldString(ViewpointDocument doc) => null;
	}
}
