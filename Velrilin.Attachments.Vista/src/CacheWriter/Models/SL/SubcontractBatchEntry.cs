/*
 * Defines the JSON shape of one batch entry for Newtonsoft.Json: a header object with optional
 * arrays of nested LineItem and InExclusion records. Each JsonProperty name fixes the wire key.
 * NullValueHandling.Ignore leaves null members out of the output. MaxLength only records a limit
 * for a DataAnnotations validator, and serialization itself does not check it. Decimal fields are
 * read and written through DecimalConverter. Both nested types repeat the header's Co, Mth,
 * BatchId and BatchSeq as JsonIgnore properties, so those values never appear in their JSON and
 * must be filled in by code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
{

	/// <summary>
	/// Header record. The nested LineItem and InExclusion types copy its Co, Mth, BatchId and
	/// BatchSeq fields as ignored properties.
	/// </summary>
	public class SubcontractBatchEntry
	{

		[JsonProperty("Co")]
		public int Co { get; set; }

		/// <summary>
		/// A non-nullable DateTime is always written. When the key is missing on read, the property
		/// stays DateTime.MinValue.
		/// </summary>
		[JsonProperty("Mth")]
		public DateTime Mth { get; set; }

		[JsonProperty("BatchId")]
		public int BatchId { get; set; }

		[JsonProperty("BatchSeq")]
		public int BatchSeq { get; set; }

		/// <summary>
		/// This string has no NullValueHandling.Ignore, so a null value is written as JSON null
		/// rather than left out. The limit is one character.
		/// </summary>
		[JsonProperty("BatchTransType")]
		[MaxLength(1)]
		public string BatchTransType { get; set; }

		/// <summary>
		/// Left out of the output when null. Up to 30 characters.
		/// </summary>
		[JsonProperty("SL", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string SL { get; set; }

		/// <summary>
		/// Value-typed ints without Ignore are always written. They are 0 when unset or when the
		/// key is missing on read.
		/// </summary>
		[JsonProperty("JCCo")]
		public int JCCo { get; set; }

		[JsonProperty("Job")]
		[MaxLength(10)]
		public string Job { get; set; }

		[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(60)]
		public string Description { get; set; }

		[JsonProperty("VendorGroup")]
		public int VendorGroup { get; set; }

		[JsonProperty("Vendor")]
		public int Vendor { get; set; }

		[JsonProperty("HoldCode", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string HoldCode { get; set; }

		[JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string PayTerms { get; set; }

		[JsonProperty("CompGroup", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string CompGroup { get; set; }

		[JsonProperty("Status")]
		public int Status { get; set; }

		[JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }

		/// <summary>
		/// The Old* fields are nullable and marked Ignore, so they disappear from the output until
		/// set. Their string forms keep the same length limits as their current counterparts, for
		/// example OldJob at 10 and OldDesc at 60.
		/// </summary>
		[JsonProperty("OldJCCo", NullValueHandling = NullValueHandling.Ignore)]
		public int? OldJCCo { get; set; }

		[JsonProperty("OldJob", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string OldJob { get; set; }

		[JsonProperty("OldDesc", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(60)]
		public string OldDesc { get; set; }

		[JsonProperty("OldVendor", NullValueHandling = NullValueHandling.Ignore)]
		public int? OldVendor { get; set; }

		[JsonProperty("OldHoldCode", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string OldHoldCode { get; set; }

		[JsonProperty("OldPayTerms", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string OldPayTerms { get; set; }

		[JsonProperty("OldCompGroup", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string OldCompGroup { get; set; }

		[JsonProperty("OldStatus", NullValueHandling = NullValueHandling.Ignore)]
		public int? OldStatus { get; set; }

		[JsonProperty("OrigDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? OrigDate { get; set; }

		/// <summary>
		/// Left out of the output when null.
		/// </summary>
		[JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? UniqueAttchID { get; set; }
	
		/// <summary>
		/// Always written, with 0 as the default when unset.
		/// </summary>
		[JsonProperty("KeyID")]
		public int KeyID { get; set; }

		[JsonProperty("OldOrigDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? OldOrigDate { get; set; }

		/// <summary>
		/// This single-character string has no Ignore, so null is sent as JSON null.
		/// </summary>
		[JsonProperty("MaxRetgOpt")]
		[MaxLength(1)]
		public string MaxRetgOpt { get; set; }

		/// <summary>
		/// Goes through DecimalConverter on read and on write. Because it is non-nullable with no
		/// Ignore, it is written even when it is 0.
		/// </summary>
		[JsonProperty("MaxRetgPct")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal MaxRetgPct { get; set; }

		[JsonProperty("MaxRetgAmt")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal MaxRetgAmt { get; set; }

		[JsonProperty("InclACOinMaxYN")]
		[MaxLength(1)]
		public string InclACOinMaxYN { get; set; }

		[JsonProperty("MaxRetgDistStyle")]
		[MaxLength(1)]
		public string MaxRetgDistStyle { get; set; }

		[JsonProperty("ApprovalRequired")]
		[MaxLength(1)]
		public string ApprovalRequired { get; set; }

		[JsonProperty("AUQualifiedForPBA", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string AUQualifiedForPBA { get; set; }

		/// <summary>
		/// Held as a plain string with no MaxLength, unlike OrigDate, which is typed DateTime?.
		/// </summary>
		[JsonProperty("AUPBAEligibleDate", NullValueHandling = NullValueHandling.Ignore)]
		public string AUPBAEligibleDate { get; set; }

		[JsonProperty("OldAUQualifiedForPBA", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string OldAUQualifiedForPBA { get; set; }

		[JsonProperty("OldAUPBAEligibleDate", NullValueHandling = NullValueHandling.Ignore)]
		public string OldAUPBAEligibleDate { get; set; }
	
		/// <summary>
		/// A null array is left out, while an empty array is written as []. Elements serialize as
		/// LineItem objects without their JsonIgnore key fields.
		/// </summary>
		[JsonProperty("LineItems", NullValueHandling = NullValueHandling.Ignore)]
		public LineItem[] LineItems { get; set; }

		[JsonProperty("InExclusions", NullValueHandling = NullValueHandling.Ignore)]
		public InExclusion[] InExclusions { get; set; }

		/// <summary>
		/// Nested line record. Only its JsonProperty members reach the JSON, and the header key
		/// fields plus SLBatchEntryKeyID stay in memory only.
		/// </summary>
		public class LineItem
		{
			/// <summary>
			/// Ignored on read and on write. After deserialization, Co, Mth, BatchId and BatchSeq
			/// hold 0 or DateTime.MinValue until code copies them from the parent entry.
			/// </summary>
			[JsonIgnore]
			public int Co { get; set; }

			[JsonIgnore]
			public DateTime Mth { get; set; }

			[JsonIgnore]
			public int BatchId { get; set; }

			[JsonIgnore]
			public int BatchSeq { get; set; }	

			[JsonProperty("SLItem")]
			public int SLItem { get; set; }

			[JsonProperty("BatchTransType")]
			[MaxLength(1)]
			public string BatchTransType { get; set; }
		
			[JsonProperty("ItemType")]
			public int ItemType { get; set; }

			/// <summary>
			/// Nullable and omitted when null. AddonPct below is non-nullable, so an item with no
			/// Addon still emits AddonPct, as 0 when unset.
			/// </summary>
			[JsonProperty("Addon", NullValueHandling = NullValueHandling.Ignore)]
			public int? Addon { get; set; }

			[JsonProperty("AddonPct")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal AddonPct { get; set; }

			[JsonProperty("JCCo")]
			public int JCCo { get; set; }

			[JsonProperty("Job")]
			[MaxLength(10)]
			public string Job { get; set; }

			[JsonProperty("PhaseGroup")]
			public int PhaseGroup { get; set; }

			[JsonProperty("Phase")]
			[MaxLength(20)]
			public string Phase { get; set; }

			[JsonProperty("JCCType")]
			public int JCCType { get; set; }

			[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(60)]
			public string Description { get; set; }

			[JsonProperty("UM")]
			[MaxLength(3)]
			public string UM { get; set; }

			[JsonProperty("GLCo")]
			public int GLCo { get; set; }

			[JsonProperty("GLAcct")]
			[MaxLength(20)]
			public string GLAcct { get; set; }

			[JsonProperty("WCRetPct")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal WCRetPct { get; set; }

			[JsonProperty("SMRetPct")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal SMRetPct { get; set; }

			[JsonProperty("VendorGroup")]
			public int VendorGroup { get; set; }

			[JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
			public int? Supplier { get; set; }

			/// <summary>
			/// Original amount fields are always written and pass through DecimalConverter. No code
			/// here derives OrigCost from OrigUnits and OrigUnitCost, so each is sent as set.
			/// </summary>
			[JsonProperty("OrigUnits")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OrigUnits { get; set; }

			[JsonProperty("OrigUnitCost")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OrigUnitCost { get; set; }

			[JsonProperty("OrigCost")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OrigCost { get; set; }

			[JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
			public string Notes { get; set; }
		
			[JsonProperty("OldItemType", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldItemType { get; set; }

			[JsonProperty("OldAddon", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldAddon { get; set; }

			/// <summary>
			/// The nullable decimal pairs Ignore with DecimalConverter. A null value is skipped on
			/// write, so the converter only sees values that are present.
			/// </summary>
			[JsonProperty("OldAddonPct", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldAddonPct { get; set; }

			[JsonProperty("OldJCCo", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldJCCo { get; set; }

			[JsonProperty("OldJob", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(10)]
			public string OldJob { get; set; }

			[JsonProperty("OldPhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldPhaseGroup { get; set; }

			[JsonProperty("OldPhase", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(20)]
			public string OldPhase { get; set; }

			[JsonProperty("OldJCCType", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldJCCType { get; set; }

			[JsonProperty("OldDesc", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(60)]
			public string OldDesc { get; set; }

			[JsonProperty("OldUM", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(3)]
			public string OldUM { get; set; }

			[JsonProperty("OldGLCo", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldGLCo { get; set; }

			[JsonProperty("OldGLAcct", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(20)]
			public string OldGLAcct { get; set; }

			[JsonProperty("OldWCRetPct", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldWCRetPct { get; set; }

			[JsonProperty("OldSMRetPct", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldSMRetPct { get; set; }
		
			[JsonProperty("OldSupplier", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldSupplier { get; set; }

			[JsonProperty("OldOrigUnits", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldOrigUnits { get; set; }

			[JsonProperty("OldOrigUnitCost", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldOrigUnitCost { get; set; }

			[JsonProperty("OldOrigCost", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldOrigCost { get; set; }
			

			/// <summary>
			/// Tax identifiers are nullable and omitted when null. Each current field sits next to
			/// its Old counterpart.
			/// </summary>
			[JsonProperty("TaxType", NullValueHandling = NullValueHandling.Ignore)]
			public int? TaxType { get; set; }

			[JsonProperty("OldTaxType", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldTaxType { get; set; }

			[JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(10)]
			public string TaxCode { get; set; }
		
			[JsonProperty("OldTaxCode", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(10)]
			public string OldTaxCode { get; set; }

			[JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
			public int? TaxGroup { get; set; }

			[JsonProperty("OldTaxGroup", NullValueHandling = NullValueHandling.Ignore)]
			public int? OldTaxGroup { get; set; }

			/// <summary>
			/// OrigTax and OldOrigTax are nullable and skipped when unset, unlike the tax figures
			/// that follow.
			/// </summary>
			[JsonProperty("OrigTax", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OrigTax { get; set; }

			[JsonProperty("OldOrigTax", NullValueHandling = NullValueHandling.Ignore)]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal? OldOrigTax { get; set; }
			
			/// <summary>
			/// This field and the tax amounts and rates below it, including their Old versions, are
			/// non-nullable with no Ignore. They are therefore always written, as 0 when unset.
			/// </summary>
			[JsonProperty("JCCmtdTax")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal JCCmtdTax { get; set; }

			[JsonProperty("OldJCCmtdTax")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OldJCCmtdTax { get; set; }

			[JsonProperty("TaxRate")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal TaxRate { get; set; }
		
			[JsonProperty("GSTRate")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal GSTRate { get; set; }

			[JsonProperty("OldTaxRate")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OldTaxRate { get; set; }

			[JsonProperty("OldGSTRate")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OldGSTRate { get; set; }

			[JsonProperty("JCRemCmtdTax")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal JCRemCmtdTax { get; set; }

			[JsonProperty("OldJCRemCmtdTax")]
			[JsonConverter(typeof(DecimalConverter))]
			public decimal OldJCRemCmtdTax { get; set; }

			/// <summary>
			/// Typed long? while the other key fields here are int. It is omitted when null.
			/// </summary>
			[JsonProperty("PMSLKeyID", NullValueHandling = NullValueHandling.Ignore)]
			public long? PMSLKeyID { get; set; }

			/// <summary>
			/// Kept only in memory, and never read from or written to JSON.
			/// </summary>
			[JsonIgnore]
			public int SLBatchEntryKeyID { get; set; }
		
		}

		/// <summary>
		/// Second nested record type, serialized inside the InExclusions array with the same
		/// ignored header key fields as LineItem.
		/// </summary>
		public class InExclusion
		{

			/// <summary>
			/// The property name KeyId differs in casing from the wire key KeyID. The attribute
			/// pins the key, so renaming the property does not change the JSON.
			/// </summary>
			[JsonProperty("KeyID")]
			public int KeyId { get; set; }

			/// <summary>
			/// Not serialized. These fields stay at their defaults after deserialization until code
			/// sets them.
			/// </summary>
			[JsonIgnore]
			public int Co { get; set; }

			[JsonIgnore]
			public DateTime Mth { get; set; }

			[JsonIgnore]
			public int BatchId { get; set; }

			[JsonIgnore]
			public int BatchSeq { get; set; }

			[JsonProperty("Seq")]
			public int Seq { get; set; }

			[JsonProperty("BatchTransType")]
			[MaxLength(1)]
			public string BatchTransType { get; set; }
		
			/// <summary>
			/// Up to 10 characters. Null is written as JSON null because there is no Ignore.
			/// </summary>
			[JsonProperty("Type")]
			[MaxLength(10)]
			public string Type { get; set; }

			/// <summary>
			/// PhaseGroup and Phase are optional here and omitted when null, whereas LineItem
			/// requires both.
			/// </summary>
			[JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
			public int? PhaseGroup { get; set; }

			[JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
			[MaxLength(20)]
			public string Phase { get; set; }

			[JsonProperty("Detail", NullValueHandling = NullValueHandling.Ignore)]
			public string Detail { get; set; }

			/// <summary>
			/// Always written. A missing key on read leaves DateTime.MinValue.
			/// </summary>
			[JsonProperty("DateEntered")]
			public DateTime DateEntered { get; set; }

			/// <summary>
			/// Up to 128 characters, and written as null when unset.
			/// </summary>
			[JsonProperty("EnteredBy")]
			[MaxLength(128)]
			public string EnteredBy { get; set; }

			[JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
			public string Notes { get; set; }

			[JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
			public Guid? UniqueAttchID { get; set; }
		
			/// <summary>
			/// Kept only in memory, like the matching LineItem field.
			/// </summary>
			[JsonIgnore]
			public int SLBatchEntryKeyID { get; set; }
		}
	}
}
