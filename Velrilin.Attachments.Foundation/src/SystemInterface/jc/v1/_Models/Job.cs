/*
 * Describes one job record as a flat set of public auto-properties that Newtonsoft.Json maps to
 * and from JSON. Each property's JSON key is set by a JsonProperty attribute that spells its own
 * name exactly. Most string properties also carry a MaxLength attribute giving their declared
 * width, and every decimal property is routed through a DecimalConverter attribute instead of the
 * serializer's built-in decimal handling. No property has logic or reads another, so number and id
 * pairs, tax flag groups and address blocks are set and read independently. Most value-type
 * columns are nullable, and the exceptions are noted where they are declared.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    using Newtonsoft.Json;
    using PriviNia.Core.SchemaTools;
    using System;
    using PriviNia.Core.ServiceConfigSchema.Attributes;
                                                                    


    using System.CodeDom.Compiler;
         

    /// <summary>
    /// There is no constructor or initializer. A new instance starts with every string and nullable
    /// property null, the non-nullable ints and decimals at zero, and record_guid at its type
    /// default. With Newtonsoft's default behaviour, deserializing only overwrites properties whose
    /// keys appear in the JSON, so absent keys keep those starting values.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// This is a plain int, not int?, so a missing key leaves it 0. Under default serializer
        /// settings, a JSON null for this key fails with a conversion error instead of producing a
        /// value.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; } 

        /// <summary>
        /// This is also a non-nullable int, with the same zero default and null handling as
        /// row_unique_id. The string company_id declared further down is a separate property, and
        /// nothing here keeps the two in step.
        /// </summary>
        [JsonProperty("company_no")]
        public int company_no { get; set; } 

        /// <summary>
        /// job_no and job_id, declared further down, both declare a width of 10. They are
        /// independent auto-properties, so assigning one never fills or checks the other. The same
        /// holds for every other _no and _id pair in the class.
        /// </summary>
        [JsonProperty("job_no")]
        [MaxLength(10)]
        public string job_no { get; set; } 

        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; } 

        /// <summary>
        /// Single-character columns such as this one are typed as string rather than char or bool.
        /// A JSON null therefore arrives as null, and the code value passes through as text with no
        /// check on which characters are allowed.
        /// </summary>
        [JsonProperty("cost_code_method")]
        [MaxLength(1)]
        public string cost_code_method { get; set; } 

        [JsonProperty("cost_basis")]
        [MaxLength(1)]
        public string cost_basis { get; set; } 

        [JsonProperty("certified_payroll")]
        [MaxLength(1)]
        public string certified_payroll { get; set; } 

        [JsonProperty("job_status")]
        [MaxLength(1)]
        public string job_status { get; set; } 

        /// <summary>
        /// This is the first decimal routed through DecimalConverter. Reading and writing this key
        /// go through that converter's logic rather than Newtonsoft's default decimal parsing, so
        /// accepted input formats are set by the converter. The nullable type lets the property
        /// hold no value at all.
        /// </summary>
        [JsonProperty("overhead_percent"), JsonConverter(typeof(DecimalConverter))]
        public decimal? overhead_percent { get; set; } 

        [JsonProperty("county_no")]
        [MaxLength(10)]
        public string county_no { get; set; } 

        /// <summary>
        /// tax_pr_no declares a width of 10, while tax_ap_no and tax_ar_no declare 5. Their
        /// matching _id properties all declare 10, so a value that fits an id field may be too long
        /// for the matching number field.
        /// </summary>
        [JsonProperty("tax_pr_no")]
        [MaxLength(10)]
        public string tax_pr_no { get; set; } 

        [JsonProperty("customer_no")]
        [MaxLength(10)]
        public string customer_no { get; set; } 

        [JsonProperty("project_manager_no")]
        [MaxLength(10)]
        public string project_manager_no { get; set; } 

        [JsonProperty("geo_area_no")]
        [MaxLength(10)]
        public string geo_area_no { get; set; } 

        [JsonProperty("project_class_no")]
        [MaxLength(10)]
        public string project_class_no { get; set; } 

        /// <summary>
        /// original_contract, total_change_orders and income_incurred are stored side by side, but
        /// the class computes no totals or differences from them. Any combined figure has to be
        /// worked out by code that reads the object.
        /// </summary>
        [JsonProperty("original_contract"), JsonConverter(typeof(DecimalConverter))]
        public decimal? original_contract { get; set; } 

        [JsonProperty("total_change_orders"), JsonConverter(typeof(DecimalConverter))]
        public decimal? total_change_orders { get; set; } 

        [JsonProperty("income_incurred"), JsonConverter(typeof(DecimalConverter))]
        public decimal? income_incurred { get; set; } 

        [JsonProperty("tax_ap_no")]
        [MaxLength(5)]
        public string tax_ap_no { get; set; } 

        /// <summary>
        /// original_cost and tot_change_order_cost mirror the contract pair above. They are
        /// independent, nullable values with no derived sum.
        /// </summary>
        [JsonProperty("original_cost"), JsonConverter(typeof(DecimalConverter))]
        public decimal? original_cost { get; set; } 

        [JsonProperty("tot_change_order_cost"), JsonConverter(typeof(DecimalConverter))]
        public decimal? tot_change_order_cost { get; set; } 

        /// <summary>
        /// Nothing bounds this percentage, so a value such as 150 or -5 is stored exactly as the
        /// converter produced it.
        /// </summary>
        [JsonProperty("tot_percent_complete"), JsonConverter(typeof(DecimalConverter))]
        public decimal? tot_percent_complete { get; set; } 

        /// <summary>
        /// This nullable DateTime stays null when the key is missing or null. How a date string
        /// becomes a DateTime, including time zone kind, depends on the serializer settings in use,
        /// not on this class.
        /// </summary>
        [JsonProperty("certified_last_paid_date")]
        public DateTime? certified_last_paid_date { get; set; } 

        [JsonProperty("retainage_percent"), JsonConverter(typeof(DecimalConverter))]
        public decimal? retainage_percent { get; set; } 

        /// <summary>
        /// pay_weeks is int?, unlike row_unique_id, so a JSON null maps to null here instead of
        /// causing an error.
        /// </summary>
        [JsonProperty("pay_weeks")]
        public int? pay_weeks { get; set; } 

        /// <summary>
        /// Every property ending in _state declares a width of 2, including the address, lien
        /// waiver, pre-lien, awarding authority, general liability and workers' comp groups.
        /// </summary>
        [JsonProperty("suta_state")]
        [MaxLength(2)]
        public string suta_state { get; set; } 

        /// <summary>
        /// short_desc allows 15 characters, against 30 for description. The two are not linked, so
        /// a short form is not derived from the long one.
        /// </summary>
        [JsonProperty("short_desc")]
        [MaxLength(15)]
        public string short_desc { get; set; } 

        [JsonProperty("job_start_date")]
        public DateTime? job_start_date { get; set; } 

        [JsonProperty("tax_ar_no")]
        [MaxLength(5)]
        public string tax_ar_no { get; set; } 

        [JsonProperty("dept_no")]
        [MaxLength(5)]
        public string dept_no { get; set; } 

        [JsonProperty("completion_date")]
        public DateTime? completion_date { get; set; } 

        [JsonProperty("certified_start_date")]
        public DateTime? certified_start_date { get; set; } 

        [JsonProperty("workers_comp_state")]
        [MaxLength(2)]
        public string workers_comp_state { get; set; } 

        [JsonProperty("non_union")]
        [MaxLength(1)]
        public string non_union { get; set; } 

        [JsonProperty("override_union")]
        [MaxLength(5)]
        public string override_union { get; set; } 

        [JsonProperty("customer_order_no")]
        [MaxLength(15)]
        public string customer_order_no { get; set; } 

        [JsonProperty("customer_job_no")]
        [MaxLength(15)]
        public string customer_job_no { get; set; } 

        /// <summary>
        /// address_1, address_2, city, state and zip_code form one address block with widths 30,
        /// 30, 30, 2 and 12. The lien waiver owner, pre-lien contractor and pre-lien lender blocks
        /// further down repeat those same widths.
        /// </summary>
        [JsonProperty("address_1")]
        [MaxLength(30)]
        public string address_1 { get; set; } 

        [JsonProperty("address_2")]
        [MaxLength(30)]
        public string address_2 { get; set; } 

        [JsonProperty("attention_of")]
        [MaxLength(30)]
        public string attention_of { get; set; } 

        [JsonProperty("terms_no")]
        [MaxLength(5)]
        public string terms_no { get; set; } 

        [JsonProperty("order_number")]
        [MaxLength(15)]
        public string order_number { get; set; } 

        [JsonProperty("order_date")]
        public DateTime? order_date { get; set; } 

        [JsonProperty("customer_contact")]
        [MaxLength(30)]
        public string customer_contact { get; set; } 

        [JsonProperty("job_contact")]
        [MaxLength(30)]
        public string job_contact { get; set; } 

        [JsonProperty("ship_via_no")]
        [MaxLength(5)]
        public string ship_via_no { get; set; } 

        [JsonProperty("prevailing_wage_union")]
        [MaxLength(5)]
        public string prevailing_wage_union { get; set; } 

        /// <summary>
        /// overhead_rate_flag, the decimal overhead_rate further down, and the separate ovhd_ group
        /// are all independent. Setting the flag does not fill or clear either rate.
        /// </summary>
        [JsonProperty("overhead_rate_flag")]
        [MaxLength(1)]
        public string overhead_rate_flag { get; set; } 

        [JsonProperty("apply_phases")]
        [MaxLength(1)]
        public string apply_phases { get; set; } 

        [JsonProperty("county_pr_no")]
        [MaxLength(5)]
        public string county_pr_no { get; set; } 

        [JsonProperty("city")]
        [MaxLength(30)]
        public string city { get; set; } 

        [JsonProperty("state")]
        [MaxLength(2)]
        public string state { get; set; } 

        [JsonProperty("zip_code")]
        [MaxLength(12)]
        public string zip_code { get; set; } 

        [JsonProperty("job_location")]
        [MaxLength(30)]
        public string job_location { get; set; } 

        [JsonProperty("type_of_work")]
        [MaxLength(30)]
        public string type_of_work { get; set; } 

        [JsonProperty("project_no")]
        [MaxLength(15)]
        public string project_no { get; set; } 

        [JsonProperty("job_number")]
        [MaxLength(15)]
        public string job_number { get; set; } 

        [JsonProperty("federal_no")]
        [MaxLength(15)]
        public string federal_no { get; set; } 

        [JsonProperty("employment_status")]
        [MaxLength(1)]
        public string employment_status { get; set; } 

        [JsonProperty("district")]
        [MaxLength(10)]
        public string district { get; set; } 

        /// <summary>
        /// est_completion_date, completion_date and work_days_remaining are stored separately. The
        /// class does not compute the day count from the dates or check that one date comes before
        /// the other.
        /// </summary>
        [JsonProperty("est_completion_date")]
        public DateTime? est_completion_date { get; set; } 

        [JsonProperty("work_days_remaining")]
        public int? work_days_remaining { get; set; } 

        [JsonProperty("contract_type")]
        [MaxLength(1)]
        public string contract_type { get; set; } 

        [JsonProperty("security_code_no")]
        [MaxLength(10)]
        public string security_code_no { get; set; } 

        /// <summary>
        /// comments has no MaxLength attribute, unlike almost every other string here, so no width
        /// is declared for it.
        /// </summary>
        [JsonProperty("comments")]
        public string comments { get; set; } 

        [JsonProperty("price_level_no")]
        [MaxLength(10)]
        public string price_level_no { get; set; } 

        /// <summary>
        /// default_price_level is a decimal, while price_level_no and price_level_id are strings.
        /// The number and id identify a level, and this property holds a separate numeric value
        /// that is not derived from them.
        /// </summary>
        [JsonProperty("default_price_level"), JsonConverter(typeof(DecimalConverter))]
        public decimal? default_price_level { get; set; } 

        [JsonProperty("overhead_rate"), JsonConverter(typeof(DecimalConverter))]
        public decimal? overhead_rate { get; set; } 

        [JsonProperty("man_day_rate"), JsonConverter(typeof(DecimalConverter))]
        public decimal? man_day_rate { get; set; } 

        [JsonProperty("contract")]
        [MaxLength(30)]
        public string contract { get; set; } 

        [JsonProperty("gen_phase")]
        [MaxLength(10)]
        public string gen_phase { get; set; } 

        [JsonProperty("material_entered")]
        [MaxLength(1)]
        public string material_entered { get; set; } 

        [JsonProperty("apply_shift_differential")]
        [MaxLength(1)]
        public string apply_shift_differential { get; set; } 

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; } 

        /// <summary>
        /// row_modified_by and row_modified_on are plain settable properties. The class never
        /// stamps them, so they keep whatever the JSON or the caller supplied.
        /// </summary>
        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; } 

        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; } 

        [JsonProperty("stored_mat_retainage_perc"), JsonConverter(typeof(DecimalConverter))]
        public decimal? stored_mat_retainage_perc { get; set; } 

        [JsonProperty("wc_proration_basis")]
        [MaxLength(1)]
        public string wc_proration_basis { get; set; } 

        [JsonProperty("job_id")]
        [MaxLength(10)]
        public string job_id { get; set; } 

        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; } 

        [JsonProperty("customer_id")]
        [MaxLength(10)]
        public string customer_id { get; set; } 

        [JsonProperty("customer_order_id")]
        [MaxLength(15)]
        public string customer_order_id { get; set; } 

        [JsonProperty("customer_job_id")]
        [MaxLength(15)]
        public string customer_job_id { get; set; } 

        [JsonProperty("county_id")]
        [MaxLength(10)]
        public string county_id { get; set; } 

        [JsonProperty("county_pr_id")]
        [MaxLength(10)]
        public string county_pr_id { get; set; } 

        [JsonProperty("dept_id")]
        [MaxLength(10)]
        public string dept_id { get; set; } 

        [JsonProperty("federal_id")]
        [MaxLength(15)]
        public string federal_id { get; set; } 

        [JsonProperty("geo_area_id")]
        [MaxLength(10)]
        public string geo_area_id { get; set; } 

        [JsonProperty("project_id")]
        [MaxLength(15)]
        public string project_id { get; set; } 

        [JsonProperty("project_class_id")]
        [MaxLength(10)]
        public string project_class_id { get; set; } 

        [JsonProperty("project_manager_id")]
        [MaxLength(10)]
        public string project_manager_id { get; set; } 

        [JsonProperty("price_level_id")]
        [MaxLength(10)]
        public string price_level_id { get; set; } 

        [JsonProperty("ship_via_id")]
        [MaxLength(10)]
        public string ship_via_id { get; set; } 

        [JsonProperty("security_code_id")]
        [MaxLength(10)]
        public string security_code_id { get; set; } 

        [JsonProperty("terms_id")]
        [MaxLength(10)]
        public string terms_id { get; set; } 

        [JsonProperty("tax_ap_id")]
        [MaxLength(10)]
        public string tax_ap_id { get; set; } 

        [JsonProperty("tax_ar_id")]
        [MaxLength(10)]
        public string tax_ar_id { get; set; } 

        [JsonProperty("tax_pr_id")]
        [MaxLength(10)]
        public string tax_pr_id { get; set; } 

        /// <summary>
        /// default_income_cost_code has no _no suffix and no matching _id property, unlike the
        /// phase and override fields that follow.
        /// </summary>
        [JsonProperty("default_income_cost_code")]
        [MaxLength(10)]
        public string default_income_cost_code { get; set; } 

        [JsonProperty("equipment_service_repair")]
        [MaxLength(1)]
        public string equipment_service_repair { get; set; } 

        /// <summary>
        /// Here the number is an int? but tm_billing_design_id is a string of up to 10 characters.
        /// Moving a value between the two needs explicit formatting or parsing. The same
        /// int-against-string split applies to tm_ws_design, import_batch, aia_company_name and
        /// bid_design.
        /// </summary>
        [JsonProperty("tm_billing_design_no")]
        public int? tm_billing_design_no { get; set; } 

        [JsonProperty("default_income_phase_no")]
        [MaxLength(10)]
        public string default_income_phase_no { get; set; } 

        [JsonProperty("tm_override_income_phase_no")]
        [MaxLength(10)]
        public string tm_override_income_phase_no { get; set; } 

        [JsonProperty("tm_override_income_cost_code_no")]
        [MaxLength(10)]
        public string tm_override_income_cost_code_no { get; set; } 

        /// <summary>
        /// Unlike retainage_percent and stored_mat_retainage_perc, this decimal is not nullable. An
        /// instance that never receives the key holds 0 rather than null, so "unset" and "zero"
        /// cannot be told apart.
        /// </summary>
        [JsonProperty("tm_retainage_percent"), JsonConverter(typeof(DecimalConverter))]
        public decimal tm_retainage_percent { get; set; } 

        /// <summary>
        /// tm_tax_no allows 5 characters, and tm_tax_id further down allows 10.
        /// </summary>
        [JsonProperty("tm_tax_no")]
        [MaxLength(5)]
        public string tm_tax_no { get; set; } 

        /// <summary>
        /// These eight tm_tax_ single-character flags are matched by eight tm_usetax_ flags further
        /// down. Their suffixes are not identical: sales_tax_base_default pairs with
        /// tax_base_default, and burden_misc pairs with burden. Code that maps one set onto the
        /// other cannot rely on matching names.
        /// </summary>
        [JsonProperty("tm_sales_tax_base_default")]
        [MaxLength(1)]
        public string tm_sales_tax_base_default { get; set; } 

        [JsonProperty("tm_tax_labor")]
        [MaxLength(1)]
        public string tm_tax_labor { get; set; } 

        [JsonProperty("tm_tax_material")]
        [MaxLength(1)]
        public string tm_tax_material { get; set; } 

        [JsonProperty("tm_tax_subcontract")]
        [MaxLength(1)]
        public string tm_tax_subcontract { get; set; } 

        [JsonProperty("tm_tax_owned_equipment")]
        [MaxLength(1)]
        public string tm_tax_owned_equipment { get; set; } 

        [JsonProperty("tm_tax_rented_equipment")]
        [MaxLength(1)]
        public string tm_tax_rented_equipment { get; set; } 

        [JsonProperty("tm_tax_burden_misc")]
        [MaxLength(1)]
        public string tm_tax_burden_misc { get; set; } 

        [JsonProperty("tm_tax_overhead")]
        [MaxLength(1)]
        public string tm_tax_overhead { get; set; } 

        [JsonProperty("default_income_phase_id")]
        [MaxLength(10)]
        public string default_income_phase_id { get; set; } 

        [JsonProperty("tm_billing_design_id")]
        [MaxLength(10)]
        public string tm_billing_design_id { get; set; } 

        [JsonProperty("tm_override_income_cost_code_id")]
        [MaxLength(10)]
        public string tm_override_income_cost_code_id { get; set; } 

        [JsonProperty("tm_override_income_phase_id")]
        [MaxLength(10)]
        public string tm_override_income_phase_id { get; set; } 

        [JsonProperty("tm_tax_id")]
        [MaxLength(10)]
        public string tm_tax_id { get; set; } 

        /// <summary>
        /// waiver_owner allows 45 characters, wider than the 30 used for the lien waiver owner's
        /// address lines and title.
        /// </summary>
        [JsonProperty("waiver_owner")]
        [MaxLength(45)]
        public string waiver_owner { get; set; } 

        [JsonProperty("waiver_county")]
        [MaxLength(30)]
        public string waiver_county { get; set; } 

        /// <summary>
        /// lien_waiver_default and lien_waiver_default_ar are separate one-character values.
        /// Setting one does not fill the other.
        /// </summary>
        [JsonProperty("lien_waiver_default")]
        [MaxLength(1)]
        public string lien_waiver_default { get; set; } 

        [JsonProperty("ap_tax_exempt")]
        [MaxLength(1)]
        public string ap_tax_exempt { get; set; } 

        [JsonProperty("ap_tax_exempt_cert")]
        [MaxLength(30)]
        public string ap_tax_exempt_cert { get; set; } 

        [JsonProperty("inv_usage_markup")]
        [MaxLength(1)]
        public string inv_usage_markup { get; set; } 

        [JsonProperty("federal_project_id")]
        [MaxLength(30)]
        public string federal_project_id { get; set; } 

        [JsonProperty("state_project_id")]
        [MaxLength(30)]
        public string state_project_id { get; set; } 

        [JsonProperty("include_job_in_tm")]
        [MaxLength(1)]
        public string include_job_in_tm { get; set; } 

        [JsonProperty("default_tax_type")]
        [MaxLength(1)]
        public string default_tax_type { get; set; } 

        [JsonProperty("awarding_authority")]
        [MaxLength(30)]
        public string awarding_authority { get; set; } 

        [JsonProperty("lien_waiver_default_ar")]
        [MaxLength(1)]
        public string lien_waiver_default_ar { get; set; } 

        [JsonProperty("lien_waiver_format_ar")]
        [MaxLength(5)]
        public string lien_waiver_format_ar { get; set; } 

        [JsonProperty("lien_waiver_format_ap")]
        [MaxLength(5)]
        public string lien_waiver_format_ap { get; set; } 

        /// <summary>
        /// Like comments, description_of_services declares no MaxLength.
        /// </summary>
        [JsonProperty("description_of_services")]
        public string description_of_services { get; set; } 

        /// <summary>
        /// The lien waiver owner address block repeats the job address widths, and
        /// lien_waiver_owner_use_flag and lien_waiver_owner_title further down belong with it.
        /// Nothing copies values between this block and the job's own address.
        /// </summary>
        [JsonProperty("lien_waiver_owner_address_1")]
        [MaxLength(30)]
        public string lien_waiver_owner_address_1 { get; set; } 

        [JsonProperty("lien_waiver_owner_address_2")]
        [MaxLength(30)]
        public string lien_waiver_owner_address_2 { get; set; } 

        [JsonProperty("lien_waiver_owner_city")]
        [MaxLength(30)]
        public string lien_waiver_owner_city { get; set; } 

        [JsonProperty("lien_waiver_owner_state")]
        [MaxLength(2)]
        public string lien_waiver_owner_state { get; set; } 

        [JsonProperty("lien_waiver_owner_zip")]
        [MaxLength(12)]
        public string lien_waiver_owner_zip { get; set; } 

        [JsonProperty("pre_lien_required")]
        [MaxLength(1)]
        public string pre_lien_required { get; set; } 

        [JsonProperty("pre_lien_format")]
        [MaxLength(10)]
        public string pre_lien_format { get; set; } 

        [JsonProperty("pre_lien_trust_fund_vendor")]
        [MaxLength(10)]
        public string pre_lien_trust_fund_vendor { get; set; } 

        /// <summary>
        /// pre_lien_printed is the only DateTime? among the pre_lien_ properties. It stays null
        /// until a date is supplied.
        /// </summary>
        [JsonProperty("pre_lien_printed")]
        public DateTime? pre_lien_printed { get; set; } 

        /// <summary>
        /// The contractor and lender blocks that follow each use name, two address lines, city,
        /// state and zip, with widths 30, 30, 30, 30, 2 and 12. Their titles are declared much
        /// further down.
        /// </summary>
        [JsonProperty("pre_lien_contractor_name")]
        [MaxLength(30)]
        public string pre_lien_contractor_name { get; set; } 

        [JsonProperty("pre_lien_contractor_address_1")]
        [MaxLength(30)]
        public string pre_lien_contractor_address_1 { get; set; } 

        [JsonProperty("pre_lien_contractor_address_2")]
        [MaxLength(30)]
        public string pre_lien_contractor_address_2 { get; set; } 

        [JsonProperty("pre_lien_contractor_city")]
        [MaxLength(30)]
        public string pre_lien_contractor_city { get; set; } 

        [JsonProperty("pre_lien_contractor_state")]
        [MaxLength(2)]
        public string pre_lien_contractor_state { get; set; } 

        [JsonProperty("pre_lien_contractor_zip")]
        [MaxLength(12)]
        public string pre_lien_contractor_zip { get; set; } 

        [JsonProperty("pre_lien_con_lender_name")]
        [MaxLength(30)]
        public string pre_lien_con_lender_name { get; set; } 

        [JsonProperty("pre_lien_con_lender_address_1")]
        [MaxLength(30)]
        public string pre_lien_con_lender_address_1 { get; set; } 

        [JsonProperty("pre_lien_con_lender_address_2")]
        [MaxLength(30)]
        public string pre_lien_con_lender_address_2 { get; set; } 

        [JsonProperty("pre_lien_con_lender_city")]
        [MaxLength(30)]
        public string pre_lien_con_lender_city { get; set; } 

        [JsonProperty("pre_lien_con_lender_state")]
        [MaxLength(2)]
        public string pre_lien_con_lender_state { get; set; } 

        [JsonProperty("pre_lien_con_lender_zip")]
        [MaxLength(12)]
        public string pre_lien_con_lender_zip { get; set; } 

        [JsonProperty("ovhd_post_to_job")]
        [MaxLength(1)]
        public string ovhd_post_to_job { get; set; } 

        /// <summary>
        /// ovhd_rate is a separate nullable decimal from overhead_rate declared above. Both pass
        /// through DecimalConverter, but neither is read from or copied to the other.
        /// </summary>
        [JsonProperty("ovhd_rate"), JsonConverter(typeof(DecimalConverter))]
        public decimal? ovhd_rate { get; set; } 

        /// <summary>
        /// ovhd_get_values_from is the only property declaring a width of 3.
        /// </summary>
        [JsonProperty("ovhd_get_values_from")]
        [MaxLength(3)]
        public string ovhd_get_values_from { get; set; } 

        /// <summary>
        /// ovhd_post_to_phase and ovhd_post_to_cost_code declare 10 characters, while
        /// ovhd_post_to_cost_class declares 5.
        /// </summary>
        [JsonProperty("ovhd_post_to_phase")]
        [MaxLength(10)]
        public string ovhd_post_to_phase { get; set; } 

        [JsonProperty("ovhd_post_to_cost_code")]
        [MaxLength(10)]
        public string ovhd_post_to_cost_code { get; set; } 

        [JsonProperty("ovhd_post_to_cost_class")]
        [MaxLength(5)]
        public string ovhd_post_to_cost_class { get; set; } 

        [JsonProperty("type_of_work_pr")]
        [MaxLength(30)]
        public string type_of_work_pr { get; set; } 

        [JsonProperty("davis_bacon_payrate")]
        [MaxLength(30)]
        public string davis_bacon_payrate { get; set; } 

        [JsonProperty("date_of_letting")]
        public DateTime? date_of_letting { get; set; } 

        [JsonProperty("zone")]
        [MaxLength(1)]
        public string zone { get; set; } 

        [JsonProperty("project_serial_num")]
        [MaxLength(30)]
        public string project_serial_num { get; set; } 

        [JsonProperty("route")]
        [MaxLength(30)]
        public string route { get; set; } 

        [JsonProperty("section")]
        [MaxLength(30)]
        public string section { get; set; } 

        /// <summary>
        /// income_type_no and income_type_id both declare 10. The id is declared two properties
        /// later rather than in the block of _id fields above.
        /// </summary>
        [JsonProperty("income_type_no")]
        [MaxLength(10)]
        public string income_type_no { get; set; } 

        [JsonProperty("include_on_minority_compliance")]
        [MaxLength(1)]
        public string include_on_minority_compliance { get; set; } 

        [JsonProperty("income_type_id")]
        [MaxLength(10)]
        public string income_type_id { get; set; } 

        [JsonProperty("provider")]
        [MaxLength(5)]
        public string provider { get; set; } 

        [JsonProperty("job_country")]
        [MaxLength(30)]
        public string job_country { get; set; } 

        [JsonProperty("ship_to_no")]
        [MaxLength(10)]
        public string ship_to_no { get; set; } 

        [JsonProperty("verify_budget_vs_posub_dist")]
        [MaxLength(1)]
        public string verify_budget_vs_posub_dist { get; set; } 

        [JsonProperty("ship_to_id")]
        [MaxLength(10)]
        public string ship_to_id { get; set; } 

        /// <summary>
        /// city_project_no and city_contract_no both have _id counterparts further down, each
        /// declaring 15 characters.
        /// </summary>
        [JsonProperty("city_project_no")]
        [MaxLength(15)]
        public string city_project_no { get; set; } 

        [JsonProperty("contract_awarded_date")]
        public DateTime? contract_awarded_date { get; set; } 

        [JsonProperty("city_contract_no")]
        [MaxLength(15)]
        public string city_contract_no { get; set; } 

        /// <summary>
        /// kc_cert_pr_local_tax_no declares 10 characters, and its _id counterpart further down
        /// does the same.
        /// </summary>
        [JsonProperty("kc_cert_pr_local_tax_no")]
        [MaxLength(10)]
        public string kc_cert_pr_local_tax_no { get; set; } 

        [JsonProperty("lien_waiver_owner_use_flag")]
        [MaxLength(1)]
        public string lien_waiver_owner_use_flag { get; set; } 

        [JsonProperty("city_contract_id")]
        [MaxLength(15)]
        public string city_contract_id { get; set; } 

        [JsonProperty("city_project_id")]
        [MaxLength(15)]
        public string city_project_id { get; set; } 

        [JsonProperty("kc_cert_pr_local_tax_id")]
        [MaxLength(10)]
        public string kc_cert_pr_local_tax_id { get; set; } 

        /// <summary>
        /// sd_flag and sd_site are strings, but sd_tech is an int?, so it accepts a JSON number or
        /// null rather than text.
        /// </summary>
        [JsonProperty("sd_flag")]
        [MaxLength(1)]
        public string sd_flag { get; set; } 

        [JsonProperty("sd_site")]
        [MaxLength(10)]
        public string sd_site { get; set; } 

        [JsonProperty("sd_tech")]
        public int? sd_tech { get; set; } 

        /// <summary>
        /// import_batch_no is an int? and import_batch_id is a string of up to 10 characters. As
        /// with the design numbers, the two are kept separately.
        /// </summary>
        [JsonProperty("import_batch_no")]
        public int? import_batch_no { get; set; } 

        [JsonProperty("import_batch_id")]
        [MaxLength(10)]
        public string import_batch_id { get; set; } 

        [JsonProperty("prevailing_wage_date")]
        public DateTime? prevailing_wage_date { get; set; } 

        [JsonProperty("awarding_auth_project_num")]
        [MaxLength(30)]
        public string awarding_auth_project_num { get; set; } 

        [JsonProperty("tm_usetax_tax_base_default")]
        [MaxLength(1)]
        public string tm_usetax_tax_base_default { get; set; } 

        [JsonProperty("tm_usetax_labor")]
        [MaxLength(1)]
        public string tm_usetax_labor { get; set; } 

        [JsonProperty("tm_usetax_material")]
        [MaxLength(1)]
        public string tm_usetax_material { get; set; } 

        [JsonProperty("tm_usetax_subcontract")]
        [MaxLength(1)]
        public string tm_usetax_subcontract { get; set; } 

        [JsonProperty("tm_usetax_owned_equipment")]
        [MaxLength(1)]
        public string tm_usetax_owned_equipment { get; set; } 

        [JsonProperty("tm_usetax_rented_equipment")]
        [MaxLength(1)]
        public string tm_usetax_rented_equipment { get; set; } 

        [JsonProperty("tm_usetax_burden")]
        [MaxLength(1)]
        public string tm_usetax_burden { get; set; } 

        [JsonProperty("tm_usetax_overhead")]
        [MaxLength(1)]
        public string tm_usetax_overhead { get; set; } 

        [JsonProperty("tm_tax_type")]
        [MaxLength(1)]
        public string tm_tax_type { get; set; } 

        /// <summary>
        /// Eight qb_ account pairs follow: labor, burden, fica, unemployment, wc, fringe, 401k and
        /// extra_burden. Each _name property declares 191 characters and each _n property declares
        /// 7.
        /// </summary>
        [JsonProperty("qb_labor_account_name")]
        [MaxLength(191)]
        public string qb_labor_account_name { get; set; } 

        [JsonProperty("qb_labor_account_n")]
        [MaxLength(7)]
        public string qb_labor_account_n { get; set; } 

        [JsonProperty("qb_burden_account_name")]
        [MaxLength(191)]
        public string qb_burden_account_name { get; set; } 

        [JsonProperty("qb_burden_account_n")]
        [MaxLength(7)]
        public string qb_burden_account_n { get; set; } 

        [JsonProperty("qb_fica_account_name")]
        [MaxLength(191)]
        public string qb_fica_account_name { get; set; } 

        [JsonProperty("qb_fica_account_n")]
        [MaxLength(7)]
        public string qb_fica_account_n { get; set; } 

        [JsonProperty("qb_unemployment_account_name")]
        [MaxLength(191)]
        public string qb_unemployment_account_name { get; set; } 

        [JsonProperty("qb_unemployment_account_n")]
        [MaxLength(7)]
        public string qb_unemployment_account_n { get; set; } 

        [JsonProperty("qb_wc_account_name")]
        [MaxLength(191)]
        public string qb_wc_account_name { get; set; } 

        [JsonProperty("qb_wc_account_n")]
        [MaxLength(7)]
        public string qb_wc_account_n { get; set; } 

        [JsonProperty("qb_fringe_account_name")]
        [MaxLength(191)]
        public string qb_fringe_account_name { get; set; } 

        [JsonProperty("qb_fringe_account_n")]
        [MaxLength(7)]
        public string qb_fringe_account_n { get; set; } 

        [JsonProperty("qb_401k_account_name")]
        [MaxLength(191)]
        public string qb_401k_account_name { get; set; } 

        [JsonProperty("qb_401k_account_n")]
        [MaxLength(7)]
        public string qb_401k_account_n { get; set; } 

        [JsonProperty("qb_extra_burden_account_name")]
        [MaxLength(191)]
        public string qb_extra_burden_account_name { get; set; } 

        [JsonProperty("qb_extra_burden_account_n")]
        [MaxLength(7)]
        public string qb_extra_burden_account_n { get; set; } 

        /// <summary>
        /// qb_job declares 209 characters, the widest value among the qb_ properties.
        /// </summary>
        [JsonProperty("qb_job")]
        [MaxLength(209)]
        public string qb_job { get; set; } 

        /// <summary>
        /// The three _title properties complete the pre-lien contractor, lien waiver owner and
        /// pre-lien lender blocks declared earlier, each at 30 characters.
        /// </summary>
        [JsonProperty("pre_lien_contractor_title")]
        [MaxLength(30)]
        public string pre_lien_contractor_title { get; set; } 

        [JsonProperty("lien_waiver_owner_title")]
        [MaxLength(30)]
        public string lien_waiver_owner_title { get; set; } 

        [JsonProperty("pre_lien_con_lender_title")]
        [MaxLength(30)]
        public string pre_lien_con_lender_title { get; set; } 

        [JsonProperty("lien_waiver_format_type")]
        [MaxLength(1)]
        public string lien_waiver_format_type { get; set; } 

        /// <summary>
        /// lien_waiver_design_no_ap is an int? with no _id counterpart and no matching _ar property
        /// in this class.
        /// </summary>
        [JsonProperty("lien_waiver_design_no_ap")]
        public int? lien_waiver_design_no_ap { get; set; } 

        [JsonProperty("eq_job_usage_rates_comment")]
        [MaxLength(45)]
        public string eq_job_usage_rates_comment { get; set; } 

        [JsonProperty("aia_company_name_no")]
        public int? aia_company_name_no { get; set; } 

        [JsonProperty("aia_company_name_id")]
        [MaxLength(10)]
        public string aia_company_name_id { get; set; } 

        [JsonProperty("exclude_in_epr_wrk_wage")]
        [MaxLength(1)]
        public string exclude_in_epr_wrk_wage { get; set; } 

        [JsonProperty("foreign_flag")]
        [MaxLength(1)]
        public string foreign_flag { get; set; } 

        [JsonProperty("tm_ws_design_no")]
        public int? tm_ws_design_no { get; set; } 

        /// <summary>
        /// calc_daily_ot_based_on and the overtime properties below are stored as given. No day
        /// limit is compared with another or applied in this class.
        /// </summary>
        [JsonProperty("calc_daily_ot_based_on")]
        [MaxLength(1)]
        public string calc_daily_ot_based_on { get; set; } 

        /// <summary>
        /// OT_day_limit is a non-nullable decimal, so it reads 0 when absent. Its mixed-case key is
        /// written exactly as given in JsonProperty, while most keys in this class are lower case.
        /// </summary>
        [JsonProperty("OT_day_limit"), JsonConverter(typeof(DecimalConverter))]
        public decimal OT_day_limit { get; set; } 

        [JsonProperty("apply_Sat_Sun_OT_rules")]
        [MaxLength(1)]
        public string apply_Sat_Sun_OT_rules { get; set; } 

        [JsonProperty("tm_ws_design_id")]
        [MaxLength(10)]
        public string tm_ws_design_id { get; set; } 

        /// <summary>
        /// DT_day_limit, like OT_day_limit, is a non-nullable decimal. Both default to 0, and the
        /// class does not require either one to be larger than the other.
        /// </summary>
        [JsonProperty("DT_day_limit"), JsonConverter(typeof(DecimalConverter))]
        public decimal DT_day_limit { get; set; } 

        /// <summary>
        /// Sat_all_OT and Sun_all_DT are single-character strings with mixed-case keys.
        /// </summary>
        [JsonProperty("Sat_all_OT")]
        [MaxLength(1)]
        public string Sat_all_OT { get; set; } 

        /// <summary>
        /// Sat_DT_after is the third non-nullable decimal in the overtime group and also defaults
        /// to 0.
        /// </summary>
        [JsonProperty("Sat_DT_after"), JsonConverter(typeof(DecimalConverter))]
        public decimal Sat_DT_after { get; set; } 

        [JsonProperty("Sun_all_DT")]
        [MaxLength(1)]
        public string Sun_all_DT { get; set; } 

        /// <summary>
        /// awarding_authority_address has a single 30-character line, unlike the two-line blocks
        /// elsewhere. awarding_authority_phone shares the 12-character width used for zip codes.
        /// </summary>
        [JsonProperty("awarding_authority_address")]
        [MaxLength(30)]
        public string awarding_authority_address { get; set; } 

        [JsonProperty("awarding_authority_city")]
        [MaxLength(30)]
        public string awarding_authority_city { get; set; } 

        [JsonProperty("awarding_authority_state")]
        [MaxLength(2)]
        public string awarding_authority_state { get; set; } 

        [JsonProperty("awarding_authority_zip")]
        [MaxLength(12)]
        public string awarding_authority_zip { get; set; } 

        [JsonProperty("awarding_authority_phone")]
        [MaxLength(12)]
        public string awarding_authority_phone { get; set; } 

        /// <summary>
        /// bid_date, bid_due_date, bid_closed_date and bid_submitted_date are independent nullable
        /// dates. Their order is not checked.
        /// </summary>
        [JsonProperty("bid_date")]
        public DateTime? bid_date { get; set; } 

        [JsonProperty("bid_due_date")]
        public DateTime? bid_due_date { get; set; } 

        [JsonProperty("bid_status_no")]
        [MaxLength(10)]
        public string bid_status_no { get; set; } 

        [JsonProperty("bid_closed_date")]
        public DateTime? bid_closed_date { get; set; } 

        /// <summary>
        /// estimator_no, salesperson_no and original_bid_no each declare 10 characters, and their
        /// _id counterparts below do the same.
        /// </summary>
        [JsonProperty("estimator_no")]
        [MaxLength(10)]
        public string estimator_no { get; set; } 

        [JsonProperty("salesperson_no")]
        [MaxLength(10)]
        public string salesperson_no { get; set; } 

        [JsonProperty("original_bid_no")]
        [MaxLength(10)]
        public string original_bid_no { get; set; } 

        [JsonProperty("proest_estimate_code")]
        [MaxLength(30)]
        public string proest_estimate_code { get; set; } 

        [JsonProperty("bid_status_id")]
        [MaxLength(10)]
        public string bid_status_id { get; set; } 

        [JsonProperty("estimator_id")]
        [MaxLength(10)]
        public string estimator_id { get; set; } 

        [JsonProperty("original_bid_id")]
        [MaxLength(10)]
        public string original_bid_id { get; set; } 

        [JsonProperty("salesperson_id")]
        [MaxLength(10)]
        public string salesperson_id { get; set; } 

        [JsonProperty("bid_submitted_date")]
        public DateTime? bid_submitted_date { get; set; } 

        [JsonProperty("gen_liab_state")]
        [MaxLength(2)]
        public string gen_liab_state { get; set; } 

        /// <summary>
        /// gen_liab_class_no and gen_liab_class_id both declare 15 characters.
        /// </summary>
        [JsonProperty("gen_liab_class_no")]
        [MaxLength(15)]
        public string gen_liab_class_no { get; set; } 

        [JsonProperty("gen_liab_class_id")]
        [MaxLength(15)]
        public string gen_liab_class_id { get; set; } 

        /// <summary>
        /// bid_design_no is an int?, while bid_design_id is a string of up to 10 characters.
        /// </summary>
        [JsonProperty("bid_design_no")]
        public int? bid_design_no { get; set; } 

        [JsonProperty("bid_design_id")]
        [MaxLength(10)]
        public string bid_design_id { get; set; } 

        /// <summary>
        /// record_guid is a non-nullable Guid. Nothing in the class generates a new value, so it
        /// keeps only what the JSON or the caller assigns. Under default settings, a JSON null for
        /// it fails to convert.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; } 

        /// <summary>
        /// mc_job_no and mc_job_id declare 100 characters each, far wider than the 10 declared by
        /// job_no and job_id. A value copied from these into the job fields may not fit.
        /// </summary>
        [JsonProperty("mc_job_no")]
        [MaxLength(100)]
        public string mc_job_no { get; set; } 

        /// <summary>
        /// mc_database_name declares 256 characters, the widest limit in the class.
        /// </summary>
        [JsonProperty("mc_database_name")]
        [MaxLength(256)]
        public string mc_database_name { get; set; } 

        [JsonProperty("mc_job_id")]
        [MaxLength(100)]
        public string mc_job_id { get; set; } 

    }
}
