/*
 * Describes how material usage records are staged for a JC import. It supplies fixed names for the
 * form, the template, the table, the batch validation and posting procedures, and the import
 * defaults and upload procedures. GenerateInsertStringsAndModifiers walks a batch's records once.
 * For each record it builds one INSERT into a temporary table named by the caller and appends
 * import modifiers keyed by the record's 1-based position and a field identifier. Material numbers
 * are resolved through the DatabaseMutator while each insert is built. The importModifiers list is
 * only ever appended to, so it holds the modifiers from every batch this instance has processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;


namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
	public class JCCBTemplate : IVPBatchTemplate, IVPImportTemplate<MaterialUsage>
	{
		public ViewpointDatabaseMutator DatabaseMutator { get; }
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

		// && Define Import Builder Procedures and Codes && //
		//This is the name of the module for a table in Viewpoint, e.g. HQBC has "GL" as a module defined in it's data,
		public string module => "JC";
		public string importDefaultsProc => "bspIMBidtekDefaultsJCMatUse";
		public string importUploadProc => "bspIMUpload";
		public bool modifyValuesOnImport => true;
		/// <summary>
		/// Starts empty for each template instance, and nothing in this class removes entries from
		/// it.
		/// </summary>
		public List<VPImportModifier> importModifiers { get; set; } = new List<VPImportModifier> { };



		// && Constructor && //
		public JCCBTemplate(ViewpointDatabaseMutator databaseMutator)
		{
			// Kept for the material number lookups made while each insert string is built.
			DatabaseMutator = databaseMutator;
		}
		public List<string> GenerateInsertStringsAndModifiers(VPBatchelor<MaterialUsage> dataToInsert, string tempTableName, string importId)
		{
			var recList = dataToInsert.Records;

			//CUSTOM:  need list of insert strings
			List<string> insertStrings = new List<string>{};


			// Positions start at 1 because the VPImportModifier constructor used here rejects
			// anything below 1. The second record's modifiers carry 2, which matches the position
			// of its insert in the returned list.
			int tracker = 1;
			foreach (var rec in recList)
			{
				insertStrings.Add(GenerateJCCBInsertString(rec, tempTableName, dataToInsert.BatchMonth));

				// The phase falls back from the job phase to the phase object to the raw code, in
				// the same order the insert uses. No modifier is added when the result is null or
				// whitespace.
				var phase = rec.JobPhase?.PhaseCode ?? rec.Phase?.PhaseCode ?? rec.PhaseCode;
				if (!string.IsNullOrWhiteSpace(phase))
					importModifiers.Add(new VPImportModifier(importId, tracker, 140, phase.Replace("'", "''"), true)); // set phasegroup

				if (!string.IsNullOrWhiteSpace(rec.TransactionAccount))
					importModifiers.Add(new VPImportModifier(importId, tracker, 190, rec.TransactionAccount)); // transaction account
				if (!string.IsNullOrWhiteSpace(rec.OffsetAccount))
					importModifiers.Add(new VPImportModifier(importId, tracker, 200, rec.OffsetAccount)); // offset account

				// Cost type and unit cost are sent unflagged. Unit of measure and description are
				// flagged as strings and have single quotes doubled first.
				importModifiers.Add(new VPImportModifier(importId, tracker, 150, rec.CostType.ToString(), false));
				importModifiers.Add(new VPImportModifier(importId, tracker, 205, rec.UnitOfMeasure?.Replace("'", "''") ?? string.Empty, true));
				importModifiers.Add(new VPImportModifier(importId, tracker, 230, rec.UnitCost.ToString(), false));
				// The amount is units times unit cost, so 12 units at 3.5 give an amount of 42.
				// The string flag is omitted and defaults to false.
				importModifiers.Add(new VPImportModifier(importId, tracker, 250, (rec.Units * rec.UnitCost).ToString()));
				importModifiers.Add(new VPImportModifier(importId, tracker, 330, rec.Units.ToString(), false));
				// Quote doubling runs after Truncate(60), so each apostrophe adds one character to
				// the truncated text. A null description stays null.
				importModifiers.Add(new VPImportModifier(importId, tracker, 160, rec.Description?.Truncate(60)?.Replace("'", "''"), true));

				tracker++;
			}
			return insertStrings;
		}

		private string GenerateJCCBInsertString(MaterialUsage rec, string tempTableName, DateTime batchMonth)
		{
			var m_sb = new StringBuilder();
			string strFormat = ", '{0}' ";
			string intFormat = ", {0}";
			// Built as month/1/year from the record's own BatchMonth when it is set, otherwise
			// from the batch's month. The day is always 1, and the month and year are written
			// without leading zeros.
			string atgMonth = $"{(rec.BatchMonth == null ? batchMonth.Month : rec.BatchMonth.Value.Month).ToString()}/1/{(rec.BatchMonth == null ? batchMonth.Year : rec.BatchMonth.Value.Year).ToString()}";
			m_sb.Clear();
			m_sb.Append("INSERT INTO " + tempTableName);
			// Col3 is skipped, and the eight values below fill Col1, Col2 and Col4 through Col9 in
			// order.
			m_sb.Append(" (Col1, Col2, Col4, Col5, Col6, Col7, Col8, Col9) VALUES (");
			m_sb.Append($"{rec.Job.Company.ToString()}");
			m_sb.Append(string.Format(strFormat, atgMonth));
			// The key id lookup is used when the material has a KeyId and that lookup returns
			// non-null. Otherwise the number is verified by material number and group, and the
			// result is quote-escaped either way.
			m_sb.Append(string.Format(strFormat, (rec.Material.KeyId.HasValue ? DatabaseMutator.GetMaterialNumberByKeyId(rec.Material.KeyId.Value) ?? DatabaseMutator.VerifyMaterialNumberByPrimaryKey(rec.Material.MaterialNumber, rec.Material.Group) : DatabaseMutator.VerifyMaterialNumberByPrimaryKey(rec.Material.MaterialNumber, rec.Material.Group)).Replace("'", "''"))); //airdevday2020 JCCB 'udmatlvendor'
			m_sb.Append(string.Format(strFormat, rec.Job.JobCode.Replace("'", "''")));
			// A phase that resolves to null is formatted as an empty quoted value.
			m_sb.Append(string.Format(strFormat, (rec.JobPhase?.PhaseCode ?? rec.Phase?.PhaseCode ?? rec.PhaseCode)?.Replace("'", "''")));
			m_sb.Append(string.Format(intFormat, rec.CostType));
			m_sb.Append(string.Format(strFormat, rec.UnitOfMeasure?.Replace("'", "''") ?? String.Empty));
			m_sb.Append(string.Format(intFormat, rec.Units));
			//unit cost and amount are left out so they default from the cost type
			m_sb.Append(")");
			return m_sb.ToString();
		}

		public string GetRecordSearchString(object obj, DateTime batchMonth)
		{
			return "";
		}

		/// <summary>
		/// Casts the argument to MaterialUsage, so any other object type throws
		/// InvalidCastException. The value returned is the record's ServiceDbId.
		/// </summary>
		public int GetConformedRecordNumber(object obj)
		{
			//conformed record number determined at the transform stage on batch creation. Ugly custom approach, but leaving in as a stub here.
			//original source service id
			return ((MaterialUsage)obj).ServiceDbId;
		}

		public string GenerateKeyFieldString(ViewpointDocument doc)
		{
			throw new NotImplementedException();
		}
	}
}
