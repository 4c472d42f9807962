/*
 * Holds one vendor record as a flat set of properties for JSON exchange. Each property carries a
 * JsonProperty name identical to its own, so Json.NET reads and writes the snake_case keys
 * directly. String fields carry a MaxLength limit from the schema attributes namespace, and the
 * three decimal amounts go through DecimalConverter. Most values can be null, but row_unique_id,
 * company_no and record_guid are value types. A missing key leaves them at their default, and a
 * JSON null for any of them makes deserialization fail.
 */
using System;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1.Models
{
    /// <summary>
    /// Has no constructor or logic; every member is an auto-property, so an instance is filled only
    /// by a serializer or by assignment, and each string property starts as null.
    /// </summary>
    public class Vendor
    {
		/// <summary>
		/// Plain int: when the key is absent from the JSON this stays 0, which cannot be told apart
		/// from a real 0.
		/// </summary>
		[JsonProperty("row_unique_id")]
		public int row_unique_id { get; set; }
		
		/// <summary>
		/// Numeric company key; its string counterpart is company_id further down, limited to 10
		/// characters.
		/// </summary>
		[JsonProperty("company_no")]
		public int company_no { get; set; }
		
		/// <summary>
		/// MaxLength is a schema annotation that Json.NET does not check, so a longer value still
		/// deserializes unchanged.
		/// </summary>
		[JsonProperty("vendor_no")]
		[MaxLength(10)]
		public string vendor_no { get; set; }
		
		[JsonProperty("name")]
		[MaxLength(30)]
		public string name { get; set; }
		
		[JsonProperty("sort_name")]
		[MaxLength(20)]
		public string sort_name { get; set; }
		
		[JsonProperty("address_1")]
		[MaxLength(30)]
		public string address_1 { get; set; }
		
		[JsonProperty("address_2")]
		[MaxLength(30)]
		public string address_2 { get; set; }
		
		[JsonProperty("city")]
		[MaxLength(30)]
		public string city { get; set; }
		
		[JsonProperty("state")]
		[MaxLength(2)]
		public string state { get; set; }
		
		[JsonProperty("zip_code")]
		[MaxLength(12)]
		public string zip_code { get; set; }
		
		[JsonProperty("country")]
		[MaxLength(30)]
		public string country { get; set; }
		
		[JsonProperty("phone_no")]
		[MaxLength(12)]
		public string phone_no { get; set; }
		
		[JsonProperty("fax_no")]
		[MaxLength(12)]
		public string fax_no { get; set; }
		
		[JsonProperty("email_address")]
		[MaxLength(100)]
		public string email_address { get; set; }
		
		[JsonProperty("contact")]
		[MaxLength(30)]
		public string contact { get; set; }
		
		/// <summary>
		/// A converter on the property overrides any decimal converter in the serializer settings
		/// for this member only; the same converter is applied to default_gl_account and
		/// retainage_percent.
		/// </summary>
		[JsonProperty("credit_limit")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? credit_limit { get; set; }
		
		/// <summary>
		/// Nullable, so a missing or null date reads as null rather than DateTime.MinValue; every
		/// date in this class is declared the same way.
		/// </summary>
		[JsonProperty("vendor_since")]
		public DateTime? vendor_since { get; set; }
		
		/// <summary>
		/// One-character code held as a string, not a char or bool; the many MaxLength(1) fields in
		/// this class follow the same pattern, and the letters they allow are not fixed here.
		/// </summary>
		[JsonProperty("minority")]
		[MaxLength(1)]
		public string minority { get; set; }
		
		[JsonProperty("ship_to_no")]
		[MaxLength(10)]
		public string ship_to_no { get; set; }
		
		[JsonProperty("terms_no")]
		[MaxLength(5)]
		public string terms_no { get; set; }
		
		[JsonProperty("print_1099")]
		[MaxLength(1)]
		public string print_1099 { get; set; }
		
		[JsonProperty("federal_id")]
		[MaxLength(12)]
		public string federal_id { get; set; }
		
		[JsonProperty("hold_payment")]
		[MaxLength(1)]
		public string hold_payment { get; set; }
		
		/// <summary>
		/// Typed as decimal? like the money fields and sent through the same DecimalConverter, so
		/// it is read as a number, not as text.
		/// </summary>
		[JsonProperty("default_gl_account")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? default_gl_account { get; set; }
		
		[JsonProperty("phase_no")]
		[MaxLength(10)]
		public string phase_no { get; set; }
		
		[JsonProperty("cost_code_no")]
		[MaxLength(10)]
		public string cost_code_no { get; set; }
		
		[JsonProperty("cost_class_no")]
		[MaxLength(5)]
		public string cost_class_no { get; set; }
		
		[JsonProperty("tax_no")]
		[MaxLength(5)]
		public string tax_no { get; set; }
		
		[JsonProperty("require_po")]
		[MaxLength(1)]
		public string require_po { get; set; }
		
		[JsonProperty("retainage_percent")]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? retainage_percent { get; set; }
		
		[JsonProperty("pay_class_no")]
		[MaxLength(5)]
		public string pay_class_no { get; set; }
		
		[JsonProperty("ins_certificate")]
		[MaxLength(1)]
		public string ins_certificate { get; set; }
		
		[JsonProperty("ins_date_expires")]
		public DateTime? ins_date_expires { get; set; }
		
		[JsonProperty("wc_certificate")]
		[MaxLength(1)]
		public string wc_certificate { get; set; }
		
		[JsonProperty("wc_date_expires")]
		public DateTime? wc_date_expires { get; set; }
		
		[JsonProperty("check_description")]
		[MaxLength(30)]
		public string check_description { get; set; }
		
		[JsonProperty("record_status")]
		[MaxLength(1)]
		public string record_status { get; set; }
		
		[JsonProperty("row_modified_by")]
		[MaxLength(32)]
		public string row_modified_by { get; set; }
		
		/// <summary>
		/// Pairs with row_modified_by; nothing in the class sets either one, so both carry whatever
		/// the source supplies.
		/// </summary>
		[JsonProperty("row_modified_on")]
		public DateTime? row_modified_on { get; set; }
		
		[JsonProperty("check_desc_print_method")]
		[MaxLength(1)]
		public string check_desc_print_method { get; set; }
		
		[JsonProperty("misc_flag")]
		[MaxLength(1)]
		public string misc_flag { get; set; }
		
		[JsonProperty("reporting_class_no")]
		[MaxLength(5)]
		public string reporting_class_no { get; set; }
		
		[JsonProperty("fax_id")]
		[MaxLength(12)]
		public string fax_id { get; set; }
		
		[JsonProperty("phone_id")]
		[MaxLength(12)]
		public string phone_id { get; set; }
		
		/// <summary>
		/// The *_id string fields from here to reporting_class_id run parallel to the *_no fields
		/// above, such as company_no, vendor_no and cost_code_no, and all allow 10 characters; the
		/// class does not keep each pair in step.
		/// </summary>
		[JsonProperty("company_id")]
		[MaxLength(10)]
		public string company_id { get; set; }
		
		[JsonProperty("vendor_id")]
		[MaxLength(10)]
		public string vendor_id { get; set; }
		
		[JsonProperty("cost_code_id")]
		[MaxLength(10)]
		public string cost_code_id { get; set; }
		
		[JsonProperty("cost_class_id")]
		[MaxLength(10)]
		public string cost_class_id { get; set; }
		
		[JsonProperty("phase_id")]
		[MaxLength(10)]
		public string phase_id { get; set; }
		
		[JsonProperty("pay_class_id")]
		[MaxLength(10)]
		public string pay_class_id { get; set; }
		
		[JsonProperty("ship_to_id")]
		[MaxLength(10)]
		public string ship_to_id { get; set; }
		
		[JsonProperty("tax_id")]
		[MaxLength(10)]
		public string tax_id { get; set; }
		
		[JsonProperty("terms_id")]
		[MaxLength(10)]
		public string terms_id { get; set; }
		
		[JsonProperty("reporting_class_id")]
		[MaxLength(10)]
		public string reporting_class_id { get; set; }
		
		[JsonProperty("lien_waiver_default")]
		[MaxLength(1)]
		public string lien_waiver_default { get; set; }
		
		[JsonProperty("waiver_description")]
		[MaxLength(30)]
		public string waiver_description { get; set; }
		
		[JsonProperty("waiver_trade_work")]
		[MaxLength(30)]
		public string waiver_trade_work { get; set; }
		
		[JsonProperty("waiver_title")]
		[MaxLength(30)]
		public string waiver_title { get; set; }
		
		[JsonProperty("waiver_signature_name")]
		[MaxLength(30)]
		public string waiver_signature_name { get; set; }
		
		/// <summary>
		/// Separate name for 1099 reporting, next to name and sort_name; vendor_name_1099_2 further
		/// down adds a second 30-character line.
		/// </summary>
		[JsonProperty("vendor_name_1099")]
		[MaxLength(30)]
		public string vendor_name_1099 { get; set; }
		
		[JsonProperty("postal_code_flag")]
		[MaxLength(1)]
		public string postal_code_flag { get; set; }
		
		[JsonProperty("foreign_postal_code")]
		[MaxLength(15)]
		public string foreign_postal_code { get; set; }
		
		[JsonProperty("provider")]
		[MaxLength(5)]
		public string provider { get; set; }
		
		[JsonProperty("name_control_1099")]
		[MaxLength(4)]
		public string name_control_1099 { get; set; }
		
		[JsonProperty("federal_id_type")]
		[MaxLength(1)]
		public string federal_id_type { get; set; }
		
		[JsonProperty("vendor_name_1099_2")]
		[MaxLength(30)]
		public string vendor_name_1099_2 { get; set; }
		
		[JsonProperty("name_2")]
		[MaxLength(30)]
		public string name_2 { get; set; }
		
		/// <summary>
		/// Five numbered certificate slots follow, each a one-character flag paired with its own
		/// nullable expiry date; there is no collection, so a sixth slot means adding a new pair of
		/// properties.
		/// </summary>
		[JsonProperty("certificate_1")]
		[MaxLength(1)]
		public string certificate_1 { get; set; }
		
		[JsonProperty("certificate_date_expires_1")]
		public DateTime? certificate_date_expires_1 { get; set; }
		
		[JsonProperty("certificate_2")]
		[MaxLength(1)]
		public string certificate_2 { get; set; }
		
		[JsonProperty("certificate_date_expires_2")]
		public DateTime? certificate_date_expires_2 { get; set; }
		
		[JsonProperty("certificate_3")]
		[MaxLength(1)]
		public string certificate_3 { get; set; }
		
		[JsonProperty("certificate_date_expires_3")]
		public DateTime? certificate_date_expires_3 { get; set; }
		
		[JsonProperty("certificate_4")]
		[MaxLength(1)]
		public string certificate_4 { get; set; }
		
		[JsonProperty("certificate_date_expires_4")]
		public DateTime? certificate_date_expires_4 { get; set; }
		
		[JsonProperty("certificate_5")]
		[MaxLength(1)]
		public string certificate_5 { get; set; }
		
		[JsonProperty("certificate_date_expires_5")]
		public DateTime? certificate_date_expires_5 { get; set; }
		
		/// <summary>
		/// Second address block for 1099 use that mirrors address_1 through foreign_postal_code
		/// with the same length limits; the use_1099_address flag comes right after it.
		/// </summary>
		[JsonProperty("address_1_1099")]
		[MaxLength(30)]
		public string address_1_1099 { get; set; }
		
		[JsonProperty("address_2_1099")]
		[MaxLength(30)]
		public string address_2_1099 { get; set; }
		
		[JsonProperty("city_1099")]
		[MaxLength(30)]
		public string city_1099 { get; set; }
		
		[JsonProperty("state_1099")]
		[MaxLength(2)]
		public string state_1099 { get; set; }
		
		[JsonProperty("country_1099")]
		[MaxLength(30)]
		public string country_1099 { get; set; }
		
		[JsonProperty("zip_code_1099")]
		[MaxLength(12)]
		public string zip_code_1099 { get; set; }
		
		[JsonProperty("postal_code_flag_1099")]
		[MaxLength(1)]
		public string postal_code_flag_1099 { get; set; }
		
		[JsonProperty("foreign_postal_code_1099")]
		[MaxLength(15)]
		public string foreign_postal_code_1099 { get; set; }
		
		[JsonProperty("use_1099_address")]
		[MaxLength(1)]
		public string use_1099_address { get; set; }
		
		[JsonProperty("default_tax_type")]
		[MaxLength(1)]
		public string default_tax_type { get; set; }
		
		[JsonProperty("direct_payment")]
		[MaxLength(1)]
		public string direct_payment { get; set; }
		
		/// <summary>
		/// Unlike federal_id, which is a 12-character string, this is a nullable int, so a missing
		/// value reads as null rather than 0.
		/// </summary>
		[JsonProperty("federal_id_eid")]
		public int? federal_id_eid { get; set; }
		
		[JsonProperty("default_fuel_po")]
		[MaxLength(1)]
		public string default_fuel_po { get; set; }
		
		[JsonProperty("extension_num")]
		[MaxLength(5)]
		public string extension_num { get; set; }
		
		/// <summary>
		/// The recipient name parts have different limits: last name 30, first and middle 20,
		/// suffix 4.
		/// </summary>
		[JsonProperty("recipient_last_name")]
		[MaxLength(30)]
		public string recipient_last_name { get; set; }
		
		[JsonProperty("recipient_first_name")]
		[MaxLength(20)]
		public string recipient_first_name { get; set; }
		
		[JsonProperty("recipient_middle_name")]
		[MaxLength(20)]
		public string recipient_middle_name { get; set; }
		
		[JsonProperty("recipient_name_suffix")]
		[MaxLength(4)]
		public string recipient_name_suffix { get; set; }
		
		[JsonProperty("print_invoice_desc")]
		[MaxLength(1)]
		public string print_invoice_desc { get; set; }
		
		[JsonProperty("default_payment_type")]
		[MaxLength(1)]
		public string default_payment_type { get; set; }
		
		/// <summary>
		/// Non-nullable like row_unique_id; Json.NET parses it from a GUID-formatted string.
		/// </summary>
		[JsonProperty("record_guid")]
		public Guid record_guid { get; set; }
		
 
	}
	
}
