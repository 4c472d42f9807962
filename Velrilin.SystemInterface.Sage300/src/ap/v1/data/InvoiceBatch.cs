/*
 * Maps a batch header to and from JSON through Newtonsoft attribute names. Unlike the nullable
 * fields around them, Application_of_Origin, Batch, Batch_Source and DP_Location have no
 * null-ignore setting, so they appear in every serialized batch and show JSON null when unset.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
	public class InvoiceBatch
	{
		/// <summary>
		/// Amount and Amount_Posted are strings, so their text is carried without numeric
		/// conversion.
		/// </summary>
		[JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount { get; set; }

		[JsonProperty("Amount_Posted", NullValueHandling = NullValueHandling.Ignore)]
		public string AmountPosted { get; set; }

		[JsonProperty("Application_of_Origin")]
		[MaxLength(3)]
		public string ApplicationofOrigin { get; set; }

		[JsonProperty("Batch")]
		[MaxLength(10)]
		public string Batch { get; set; }

		[JsonProperty("Batch_Description", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string BatchDescription { get; set; }

		[JsonProperty("Batch_Source")]
		[MaxLength(20)]
		public string BatchSource { get; set; }

		[JsonProperty("Batch_Type", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string BatchType { get; set; }

		[JsonProperty("Date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date { get; set; }

		[JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? DateStamp { get; set; }

		[JsonProperty("DP_Location")]
		[MaxLength(4)]
		public string DPLocation { get; set; }

		/// <summary>
		/// Nullable, so an unknown item count is omitted rather than sent as 0. Items_Posted
		/// follows the same rule.
		/// </summary>
		[JsonProperty("Items", NullValueHandling = NullValueHandling.Ignore)]
		public int? Items { get; set; }

		[JsonProperty("Items_Posted", NullValueHandling = NullValueHandling.Ignore)]
		public int? ItemsPosted { get; set; }

		[JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string OperatorStamp { get; set; }

		[JsonProperty("Source_Description", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string SourceDescription { get; set; }

		/// <summary>
		/// Written in TimeSpan string form, such as 09:15:00, and dropped when null.
		/// </summary>
		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? TimeStamp { get; set; }
	}
}
