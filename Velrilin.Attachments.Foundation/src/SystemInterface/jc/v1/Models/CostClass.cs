/*
 * Defines a flat data holder for a cost class record that Newtonsoft.Json reads and writes, with
 * each property bound to a fixed JSON key by JsonProperty. String properties carry MaxLength
 * attributes that declare their width, and the decimal properties go through DecimalConverter. No
 * logic runs inside the class, so values pass straight through the auto-properties.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.Models
{
    using System;
    using Newtonsoft.Json;
    
    using PriviNia.Core.ServiceConfigSchema.Attributes;
    using PriviNia.Core.SchemaTools;

    public class CostClass
    {
	    #region Database generated properties
	    	/// <summary>
	    	/// row_unique_id, company_no and record_guid are non-nullable, so a JSON object that
	    	/// omits them leaves the type's default value rather than null.
	    	/// </summary>
	    	[JsonProperty("row_unique_id")]
		    public int row_unique_id {get; set;}
		[JsonProperty("company_no")]
		    
		    public int company_no {get; set;}
		[JsonProperty("cost_class_no")]
		    [MaxLength(5)]
		    public string cost_class_no {get; set;}
		[JsonProperty("description")]
		    [MaxLength(30)]
		    public string description {get; set;}
		[JsonProperty("short_desc")]
		    [MaxLength(3)]
		    public string short_desc {get; set;}
		/// <summary>
		/// Unlike ap_invoice_gl_expense, this decimal is not nullable, so a missing key yields zero
		/// while values that are present still pass through the converter.
		/// </summary>
		[JsonProperty("allocated_overhead_perc")]
		    [JsonConverter(typeof(DecimalConverter))]
		    public decimal allocated_overhead_perc {get; set;}
		[JsonProperty("record_status")]
		    [MaxLength(1)]
		    public string record_status {get; set;}
		[JsonProperty("row_modified_by")]
		    [MaxLength(32)]
		    public string row_modified_by {get; set;}
		[JsonProperty("row_modified_on")]
            public DateTime? row_modified_on {get; set;}
		[JsonProperty("income_expense")]
		    [MaxLength(1)]
		    public string income_expense {get; set;}
		[JsonProperty("company_id")]
		    [MaxLength(10)]
		    public string company_id {get; set;}
		[JsonProperty("cost_class_id")]
		    [MaxLength(10)]
		    public string cost_class_id {get; set;}
		/// <summary>
		/// On output the key keeps this capitalised spelling, which differs from the lower-case
		/// keys around it.
		/// </summary>
		[JsonProperty("Tm_Markup_Category")]
		    [MaxLength(2)]
		    public string Tm_Markup_Category {get; set;}
		[JsonProperty("Tm_Include_In_Tax_Base")]
		    [MaxLength(1)]
		    public string Tm_Include_In_Tax_Base {get; set;}
		[JsonProperty("include_in_cost_code_budget_set")]
		    [MaxLength(1)]
		    public string include_in_cost_code_budget_set {get; set;}
		[JsonProperty("ap_invoice_gl_expense")]
		    [JsonConverter(typeof(DecimalConverter))]
            public decimal? ap_invoice_gl_expense {get; set;}
		[JsonProperty("use_in_jc_ovhd_calc")]
		    [MaxLength(1)]
		    public string use_in_jc_ovhd_calc {get; set;}
		[JsonProperty("tm_force_zero_price")]
		    [MaxLength(1)]
		    public string tm_force_zero_price {get; set;}
		[JsonProperty("include_in_pct_cmpl_ws")]
		    [MaxLength(1)]
		    public string include_in_pct_cmpl_ws {get; set;}
		[JsonProperty("record_guid")]
		    
		    public Guid record_guid {get; set;}
		
	    #endregion
	    #region User (non-database generated) properties
		/// <summary>
		/// validation_type sits in its own region, apart from the database-generated properties,
		/// yet it is serialized under its own key like the rest.
		/// </summary>
		[JsonProperty("validation_type")]
		    [MaxLength(1)]
		    public string validation_type {get; set;}
		
	    #endregion
    }
}
