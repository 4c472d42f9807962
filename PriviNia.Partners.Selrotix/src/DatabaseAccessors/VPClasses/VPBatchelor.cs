using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses
{
	public class VPBatchelor<T> : VpRecord
	{
		#region Properties
		/// <summary>
		/// The list of records to insert in this batch
		/// </summary>
		public List<T> Records { get; set; }

		/// <summary>
		/// Every batch insert must generate a batchmonth, used for retrieval from viewpoint database.
		/// </summary>
		public DateTime BatchMonth { get; }

		/// <summary>
		/// Every batch insert must have a "batchsource", correlating to the source importing/exporting program
		/// </summary>
		public string BatchSource { get; }

		/// <summary>
		/// Every batch insert must have a "batchtable", correlating to the table records will be inserted into
		/// </summary>
		public string BatchTable { get; }

		/// <summary>
		/// A flag representing if the batch was validated by the validate procedure
		/// when inserted into the set of records in HQBC. If successful, other info
		/// can be retrieved to import using the Import Builder
		/// </summary>
		public bool IsValidated { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// template is read in the base call before this body runs, so a null template throws
		/// before any field is set.
		/// </summary>
		public VPBatchelor(List<T> records, IVPTemplate template, int company, DateTime batchMonth)
			: base(company, template.recordType)
		{
			// A null list becomes an empty one, so Records is not null right after construction.
			Records = records ?? new List<T> { };
			BatchSource = template.templateName;
			BatchTable = template.tableName;
			BatchNumber = -1; //we haven't been batch inserted yet, so set to invalid.
			IsValidated = false;
			// Any day and time collapses to day 1 at midnight of the same month. For example, day
			// 17 at 14:05 becomes day 1 at 00:00.
			BatchMonth = new DateTime(batchMonth.Year, batchMonth.Month, 1);
		}
		#endregion Constructors

		// && Functions to Support Properties && //
		public void SetValidated()
		{
			IsValidated = true;
		}
	}
}
