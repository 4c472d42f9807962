using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using System;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses
{
	/// <summary>
	/// Common fields for rows sent to Viewpoint. Only derived classes construct it.
	/// </summary>
	public abstract class VpRecord
	{
		#region Propertiess
		/// <summary>
		/// This property refers to the PriviNia Service database Id column. (original source service Id). For Insert will
		/// typically be -1 but will return true ID in case we ever use again.
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// PriviNia original source service Id
		/// </summary>
		public int OriginalSourceServiceId { get; set; }

		/// <summary>
		/// PriviNia original source service record type
		/// </summary>
		public ViewpointBillType RecordType { get; set; }

		public int Company { get; set; }

		/// <summary>
		/// Any single transaction can have multiple records. This property reflects each transaction's numerical sequence
		/// to be evaluated based on the TableName Object (i.e. a job transaction would need and Original ID but not a Sequence ID, a transaction with multiple records would need both).
		/// </summary>
		public int ImportSequenceNumber { get; set; }

		public int BatchNumber { get; set; }
		public DateTime? BatchMonth { get; set; }
		#endregion

		#region Constructors

		protected VpRecord()
		{

		}

		/// <summary>
		/// Sets only company and type. Id, OriginalSourceServiceId, ImportSequenceNumber and
		/// BatchNumber stay 0, and BatchMonth stays null.
		/// </summary>
		protected VpRecord(int company, ViewpointBillType recordType)
		{
			Company = company;
			RecordType = recordType;
		}

		/// <summary>
		/// Company and type are assigned first through the chained constructor, then the two ids.
		/// </summary>
		protected VpRecord(int company, ViewpointBillType recordType, int id, int originalServiceId)
			: this(company, recordType)
		{
			Id = id;
			OriginalSourceServiceId = originalServiceId;
		}
		#endregion Constructors
	}
}
