/*
 * A plain data holder for one header record whose properties are bound to JSON keys through
 * Newtonsoft attributes, with no methods, validation or shared state of its own. Instances are
 * filled either by Newtonsoft deserialization or by direct setters, and can be read in any order.
 * Each decimal property is read and written through DecimalConverter instead of Newtonsoft's
 * built-in decimal handling. Each string property carries a declared MaxLength that the
 * auto-property setters themselves never check. Nullable and non-nullable value types are mixed,
 * and that choice decides what an absent JSON key leaves behind.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
	/// <summary>
	/// Every JsonProperty name repeats its property name exactly, so renaming a C# property leaves
	/// the JSON key unchanged, while editing an attribute string changes what is read and written.
	/// </summary>
	public class PoHeader
	{
		/// <summary>
		/// Being a non-nullable int, a payload without this key leaves 0, which cannot be told
		/// apart from a real zero.
		/// </summary>
		[JsonProperty("row_unique_id")]
		public int row_unique_id { get; set; }

		/// <summary>
		/// A JSON null here fails under Newtonsoft's default settings, because int cannot hold null
		/// and no converter is attached; the string company_id below accepts null.
		/// </summary>
		[JsonProperty("Company_No")]
		public int Company_No { get; set; }

		/// <summary>
		/// The length limit lives only in the attribute: the setter stores any string as given, so
		/// an 11-character value is kept whole unless code reading the attribute rejects it.
		/// </summary>
		[JsonProperty("PO_Sub_No")]
		[MaxLength(maxLength: 10)]
		public string PO_Sub_No { get; set; }

		[JsonProperty("Type")]
		[MaxLength(maxLength: 1)]
		public string Type { get; set; }

		/// <summary>
		/// Non-nullable, so a payload missing this key yields DateTime.MinValue, whereas the
		/// nullable Delivery_Date and Closed_Date stay null.
		/// </summary>
		[JsonProperty("Transaction_Date")]
		public DateTime Transaction_Date { get; set; }

		/// <summary>
		/// Nullable decimal passed through DecimalConverter; the type permits null, so an absent
		/// key leaves null rather than 0.
		/// </summary>
		[JsonProperty("Amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Amount { get; set; }

		[JsonProperty("Vendor_No")]
		[MaxLength(maxLength: 10)]
		public string Vendor_No { get; set; }

		[JsonProperty("Job_No")]
		[MaxLength(maxLength: 10)]
		public string Job_No { get; set; }

		[JsonProperty("Description")]
		[MaxLength(maxLength: 30)]
		public string Description { get; set; }

		[JsonProperty("Retainage_Percent")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Retainage_Percent { get; set; }

		[JsonProperty("GL_Expense")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? GL_Expense { get; set; }

		[JsonProperty("Status")]
		[MaxLength(maxLength: 1)]
		public string Status { get; set; }

		[JsonProperty("Verify_Distribution_Totals")]
		[MaxLength(maxLength: 1)]
		public string Verify_Distribution_Totals { get; set; }

		[JsonProperty("Printed_Flag")]
		[MaxLength(maxLength: 1)]
		public string Printed_Flag { get; set; }

		[JsonProperty("Buyer_No")]
		[MaxLength(maxLength: 10)]
		public string Buyer_No { get; set; }

		[JsonProperty("Delivery_Date")]
		public DateTime? Delivery_Date { get; set; }

		[JsonProperty("Ship_To_No")]
		[MaxLength(maxLength: 10)]
		public string Ship_To_No { get; set; }

		[JsonProperty("terms_no")]
		[MaxLength(maxLength: 5)]
		public string terms_no { get; set; }

		[JsonProperty("ship_via_no")]
		[MaxLength(maxLength: 5)]
		public string ship_via_no { get; set; }

		[JsonProperty("FOB")]
		[MaxLength(maxLength: 30)]
		public string FOB { get; set; }

		[JsonProperty("Invoice_Chg_Ord_Against")]
		[MaxLength(maxLength: 1)]
		public string Invoice_Chg_Ord_Against { get; set; }

		[JsonProperty("Closed_Date")]
		public DateTime? Closed_Date { get; set; }

		[JsonProperty("Manual_Close")]
		[MaxLength(maxLength: 1)]
		public string Manual_Close { get; set; }

		[JsonProperty("Record_Status")]
		[MaxLength(maxLength: 1)]
		public string Record_Status { get; set; }

		/// <summary>
		/// Holds up to 32 characters, wider than the other one-to-30 character text fields in this
		/// class.
		/// </summary>
		[JsonProperty("Row_Modified_By")]
		[MaxLength(maxLength: 32)]
		public string Row_Modified_By { get; set; }

		[JsonProperty("Row_Modified_On")]
		public DateTime? Row_Modified_On { get; set; }

		/// <summary>
		/// The *_id strings sit beside *_No or *_no fields, yet nothing in this class keeps the two
		/// in step; each is set on its own.
		/// </summary>
		[JsonProperty("buyer_id")]
		[MaxLength(maxLength: 10)]
		public string buyer_id { get; set; }

		[JsonProperty("job_id")]
		[MaxLength(maxLength: 10)]
		public string job_id { get; set; }

		[JsonProperty("ship_to_id")]
		[MaxLength(maxLength: 10)]
		public string ship_to_id { get; set; }

		[JsonProperty("ship_via_id")]
		[MaxLength(maxLength: 10)]
		public string ship_via_id { get; set; }

		[JsonProperty("company_id")]
		[MaxLength(maxLength: 10)]
		public string company_id { get; set; }

		[JsonProperty("vendor_id")]
		[MaxLength(maxLength: 10)]
		public string vendor_id { get; set; }

		[JsonProperty("po_sub_id")]
		[MaxLength(maxLength: 10)]
		public string po_sub_id { get; set; }

		[JsonProperty("terms_id")]
		[MaxLength(maxLength: 10)]
		public string terms_id { get; set; }

		[JsonProperty("lien_waiver_flag")]
		[MaxLength(maxLength: 1)]
		public string lien_waiver_flag { get; set; }

		[JsonProperty("waiver_description")]
		[MaxLength(maxLength: 30)]
		public string waiver_description { get; set; }

		[JsonProperty("waiver_trade_work")]
		[MaxLength(maxLength: 30)]
		public string waiver_trade_work { get; set; }

		[JsonProperty("waiver_title")]
		[MaxLength(maxLength: 30)]
		public string waiver_title { get; set; }

		[JsonProperty("waiver_signature_name")]
		[MaxLength(maxLength: 30)]
		public string waiver_signature_name { get; set; }

		[JsonProperty("waiver_job_owner")]
		[MaxLength(maxLength: 45)]
		public string waiver_job_owner { get; set; }

		[JsonProperty("waiver_job_address_1")]
		[MaxLength(maxLength: 30)]
		public string waiver_job_address_1 { get; set; }

		[JsonProperty("waiver_job_address_2")]
		[MaxLength(maxLength: 30)]
		public string waiver_job_address_2 { get; set; }

		[JsonProperty("waiver_job_city")]
		[MaxLength(maxLength: 30)]
		public string waiver_job_city { get; set; }

		/// <summary>
		/// Both state fields declare a two-character limit, and both zip code fields declare
		/// twelve.
		/// </summary>
		[JsonProperty("waiver_job_state")]
		[MaxLength(maxLength: 2)]
		public string waiver_job_state { get; set; }

		[JsonProperty("waiver_job_zip_code")]
		[MaxLength(maxLength: 12)]
		public string waiver_job_zip_code { get; set; }

		[JsonProperty("waiver_job_county")]
		[MaxLength(maxLength: 30)]
		public string waiver_job_county { get; set; }

		[JsonProperty("printable_flag")]
		[MaxLength(maxLength: 1)]
		public string printable_flag { get; set; }

		[JsonProperty("header_format")]
		[MaxLength(maxLength: 1)]
		public string header_format { get; set; }

		[JsonProperty("body_format")]
		[MaxLength(maxLength: 1)]
		public string body_format { get; set; }

		[JsonProperty("instructions")]
		[MaxLength(maxLength: 30)]
		public string instructions { get; set; }

		[JsonProperty("shipto_address_flag")]
		[MaxLength(maxLength: 1)]
		public string shipto_address_flag { get; set; }

		[JsonProperty("other_contact")]
		[MaxLength(maxLength: 30)]
		public string other_contact { get; set; }

		[JsonProperty("other_address_1")]
		[MaxLength(maxLength: 30)]
		public string other_address_1 { get; set; }

		[JsonProperty("other_address_2")]
		[MaxLength(maxLength: 30)]
		public string other_address_2 { get; set; }

		[JsonProperty("other_city")]
		[MaxLength(maxLength: 30)]
		public string other_city { get; set; }

		[JsonProperty("other_state")]
		[MaxLength(maxLength: 2)]
		public string other_state { get; set; }

		[JsonProperty("other_zip_code")]
		[MaxLength(maxLength: 12)]
		public string other_zip_code { get; set; }

		[JsonProperty("shipto_job")]
		[MaxLength(maxLength: 10)]
		public string shipto_job { get; set; }

		[JsonProperty("force_final_waiver_flag")]
		[MaxLength(maxLength: 1)]
		public string force_final_waiver_flag { get; set; }

		[JsonProperty("calculate_sales_tax_flag")]
		[MaxLength(maxLength: 1)]
		public string calculate_sales_tax_flag { get; set; }

		[JsonProperty("tax_exempt")]
		[MaxLength(maxLength: 1)]
		public string tax_exempt { get; set; }

		[JsonProperty("tax_exempt_cert")]
		[MaxLength(maxLength: 30)]
		public string tax_exempt_cert { get; set; }

		[JsonProperty("tax_no")]
		[MaxLength(maxLength: 5)]
		public string tax_no { get; set; }

		/// <summary>
		/// Unlike Amount, this decimal is non-nullable: a payload missing "tax_base" gives 0m,
		/// while one missing "Amount" gives null.
		/// </summary>
		[JsonProperty("tax_base")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal tax_base { get; set; }

		[JsonProperty("goods_service_amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal goods_service_amount { get; set; }

		/// <summary>
		/// Same non-nullable pattern as tax_base, so an absent tax_amount reads as 0m and cannot be
		/// told apart from an explicit zero.
		/// </summary>
		[JsonProperty("tax_amount")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal tax_amount { get; set; }

		[JsonProperty("old_flag")]
		[MaxLength(maxLength: 1)]
		public string old_flag { get; set; }

		[JsonProperty("verify_invoice_amount")]
		[MaxLength(maxLength: 1)]
		public string verify_invoice_amount { get; set; }

		[JsonProperty("verify_distributions")]
		[MaxLength(maxLength: 1)]
		public string verify_distributions { get; set; }

		[JsonProperty("tax_id")]
		[MaxLength(maxLength: 10)]
		public string tax_id { get; set; }

		[JsonProperty("format")]
		[MaxLength(maxLength: 1)]
		public string format { get; set; }

		/// <summary>
		/// A nullable int next to the string design_id; a JSON null here is kept as null instead of
		/// failing.
		/// </summary>
		[JsonProperty("design_no")]
		public int? design_no { get; set; }

		[JsonProperty("design_id")]
		[MaxLength(maxLength: 10)]
		public string design_id { get; set; }

		/// <summary>
		/// Nullable, so records sent without a batch number keep null rather than 0.
		/// </summary>
		[JsonProperty("Internal_Batch_Number")]
		public int? Internal_Batch_Number { get; set; }

		[JsonProperty("ins_certificate")]
		[MaxLength(maxLength: 1)]
		public string ins_certificate { get; set; }

		[JsonProperty("ins_date_expires")]
		public DateTime? ins_date_expires { get; set; }

		/// <summary>
		/// Non-nullable decimal through DecimalConverter, so omission yields 0m, the same as an
		/// explicit zero.
		/// </summary>
		[JsonProperty("allow_po_exceed_invoice_percent")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal allow_po_exceed_invoice_percent { get; set; }

		[JsonProperty("job_change_order_no")]
		[MaxLength(maxLength: 10)]
		public string job_change_order_no { get; set; }

		/// <summary>
		/// Plain int with no converter, so a JSON null fails under Newtonsoft's default settings
		/// and an absent key leaves 0, while the string fields beside it may be null.
		/// </summary>
		[JsonProperty("job_change_order_seq")]
		public int job_change_order_seq { get; set; }

		[JsonProperty("job_change_order_id")]
		[MaxLength(maxLength: 10)]
		public string job_change_order_id { get; set; }

		[JsonProperty("lien_waiver_format_ap")]
		[MaxLength(maxLength: 5)]
		public string lien_waiver_format_ap { get; set; }

		[JsonProperty("header_on_first_page")]
		[MaxLength(maxLength: 1)]
		public string header_on_first_page { get; set; }

		[JsonProperty("footer_comment")]
		[MaxLength(maxLength: 60)]
		public string footer_comment { get; set; }

		[JsonProperty("dispatch_no")]
		[MaxLength(maxLength: 10)]
		public string dispatch_no { get; set; }

		[JsonProperty("preview_float_summary")]
		[MaxLength(maxLength: 1)]
		public string preview_float_summary { get; set; }

		[JsonProperty("preview_print_title")]
		[MaxLength(maxLength: 1)]
		public string preview_print_title { get; set; }

		[JsonProperty("dispatch_id")]
		[MaxLength(maxLength: 10)]
		public string dispatch_id { get; set; }

		[JsonProperty("tax_type")]
		[MaxLength(maxLength: 1)]
		public string tax_type { get; set; }

		[JsonProperty("lien_waiver_format_type")]
		[MaxLength(maxLength: 1)]
		public string lien_waiver_format_type { get; set; }

		/// <summary>
		/// Both design number fields here are nullable ints, matching design_no rather than the
		/// non-nullable job_change_order_seq.
		/// </summary>
		[JsonProperty("lien_waiver_design_no_ap")]
		public int? lien_waiver_design_no_ap { get; set; }

		[JsonProperty("wp_design_no")]
		public int? wp_design_no { get; set; }

		[JsonProperty("warehouse_or_job_transfer")]
		[MaxLength(maxLength: 1)]
		public string warehouse_or_job_transfer { get; set; }

		[JsonProperty("default_warehouse_no")]
		[MaxLength(maxLength: 5)]
		public string default_warehouse_no { get; set; }

		[JsonProperty("default_warehouse_id")]
		[MaxLength(maxLength: 10)]
		public string default_warehouse_id { get; set; }

		[JsonProperty("wp_design_id")]
		[MaxLength(maxLength: 10)]
		public string wp_design_id { get; set; }

		[JsonProperty("fuel_payable_flag")]
		[MaxLength(maxLength: 1)]
		public string fuel_payable_flag { get; set; }

		/// <summary>
		/// Another non-nullable decimal: absence and zero both end up as 0m.
		/// </summary>
		[JsonProperty("allow_po_exceed_invoice_tax")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal allow_po_exceed_invoice_tax { get; set; }

		/// <summary>
		/// Non-nullable Guid with no converter; Newtonsoft must parse the JSON string as a GUID, so
		/// a malformed value stops deserialization, and an absent key leaves the type's default.
		/// </summary>
		[JsonProperty("record_guid")]
		public Guid record_guid { get; set; }

		/// <summary>
		/// Declared with a three-character limit; like every MaxLength here, the setter does not
		/// enforce it.
		/// </summary>
		[JsonProperty("source_field")]
		[MaxLength(maxLength: 3)]
		public string source_field { get; set; }
	}
}
