/*
 * Holds one AP invoice line as a flat record that Json.NET reads and writes using the exact key
 * given in each JsonProperty attribute, so renaming a C# property does not change the JSON.
 * Optional numeric and date keys use nullable types with NullValueHandling.Ignore, which leaves
 * them out of the output when they are null. Every decimal amount is converted through
 * DecimalConverter. String limits are declared with DataAnnotations MaxLength, which Json.NET does
 * not check; they only apply where something runs validation.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AP
{
	// https://schemas.contractor.accpac.com/4.6/AP/ApInvoice.cls?pretty=true

	public class ApInvoiceLineItem
	{
		[JsonProperty("_idnum")]
		public Guid _idnum { get; set; }

		/// <summary>
		/// The value must be a JSON string that parses as a Guid, or reading the line fails.
		/// </summary>
		[JsonProperty("_idref")]
		public Guid _idref { get; set; }

		[JsonProperty("RecordId")]
		public long RecordId { get; set; }

		[JsonProperty("LineId")]
		public int LineId { get; set; }

		/// <summary>
		/// Because of Ignore, a null PartId is dropped from the output instead of being written as
		/// null. On reading, an explicit null leaves the property null.
		/// </summary>
		[JsonProperty("PartId", NullValueHandling = NullValueHandling.Ignore)]
		public long? PartId { get; set; }

		[JsonProperty("Description")]
		[MaxLength(150)]
		public string Description { get; set; }

		[JsonProperty("Alpha_PartId")]
		[MaxLength(60)]
		public string Alpha_PartId { get; set; }

		[JsonProperty("Unit")]
		[MaxLength(20)]
		public string Unit { get; set; }

		/// <summary>
		/// This decimal, and each one after it, goes through DecimalConverter instead of Json.NET's
		/// built-in decimal handling. Changing that converter therefore changes how every amount on
		/// the line is read and written.
		/// </summary>
		[JsonProperty("Quantity")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Quantity { get; set; }

		[JsonProperty("Price")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Price { get; set; }

		[JsonProperty("Total")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Total { get; set; }

		[JsonProperty("Holdback")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Holdback { get; set; }

		[JsonProperty("Invoice_Amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal Invoice_Amount { get; set; }

		/// <summary>
		/// Tax_Code is a nullable int, unlike the decimal tax amounts that follow it, so a line can
		/// leave out the code completely.
		/// </summary>
		[JsonProperty("Tax_Code", NullValueHandling = NullValueHandling.Ignore)]
		public int? Tax_Code { get; set; }

		[JsonProperty("GST_Amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal GST_Amount { get; set; }

		[JsonProperty("PST_Amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal PST_Amount { get; set; }

		[JsonProperty("HST_Amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal HST_Amount { get; set; }

		[JsonProperty("Account", NullValueHandling = NullValueHandling.Ignore)]
		public long? Account { get; set; }

		[JsonProperty("Subaccount", NullValueHandling = NullValueHandling.Ignore)]
		public long? Subaccount { get; set; }

		[JsonProperty("Location", NullValueHandling = NullValueHandling.Ignore)]
		public int? Location { get; set; }

		[JsonProperty("Part_SerialId")]
		[MaxLength(50)]
		public string Part_SerialId { get; set; }

		[JsonProperty("User_Defined")]
		[MaxLength(40)]
		public string User_Defined { get; set; }

		/// <summary>
		/// These paired two-character flags are plain strings, not bools. The code does not limit
		/// which values can appear in them.
		/// </summary>
		[JsonProperty("Subject_to_GST")]
		[MaxLength(2)]
		public string Subject_to_GST { get; set; }

		[JsonProperty("GST_Amount_Overriden")]
		[MaxLength(2)]
		public string GST_Amount_Overriden { get; set; }

		[JsonProperty("Subject_to_PST")]
		[MaxLength(2)]
		public string Subject_to_PST { get; set; }

		[JsonProperty("PST_Amount_Overriden")]
		[MaxLength(2)]
		public string PST_Amount_Overriden { get; set; }

		[JsonProperty("Subject_to_HST")]
		[MaxLength(2)]
		public string Subject_to_HST { get; set; }

		[JsonProperty("HST_Amount_Overriden")]
		[MaxLength(2)]
		public string HST_Amount_Overriden { get; set; }

		[JsonProperty("Holdback_Overriden")]
		[MaxLength(2)]
		public string Holdback_Overriden { get; set; }

		/// <summary>
		/// This is the only string here marked Ignore. Under default serializer settings, a null
		/// reference id is omitted, while a null Description or Unit is written out as null.
		/// </summary>
		[JsonProperty("Subcontract_Line_Reference_Id", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(64)]
		public string Subcontract_Line_Reference_Id { get; set; }

		/// <summary>
		/// Related_Invoice_RecordId is a non-nullable long with no Ignore, so it is always written,
		/// even if it was never set.
		/// </summary>
		[JsonProperty("Related_Invoice_RecordId")]
		public long Related_Invoice_RecordId { get; set; }

		/// <summary>
		/// The insert and update stamps below are all optional, so a record without them serializes
		/// with none of these keys present.
		/// </summary>
		[JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? insdte { get; set; }

		[JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(256)]
		public string insusr { get; set; }

		[JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? upddte { get; set; }

		[JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(256)]
		public string updusr { get; set; }
	}
}
