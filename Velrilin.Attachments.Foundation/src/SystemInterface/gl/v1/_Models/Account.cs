/*
 * Model for one row of the general ledger accounts table; AccountDataReader fills it and then
 * serializes it to JSON. Every property carries a JsonProperty with its own name, so the emitted
 * keys match the SQL column names exactly, including the capitalised Batch_No and Batch_id.
 * Decimal fields use the schema tools DecimalConverter, and string fields carry a MaxLength from
 * the service config schema attributes.
 */
using Newtonsoft.Json;
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.gl.v1._Models
{
    public class Account
    {
        /// <summary>
        /// row_unique_id, company_no, account_no and force_job_costing are the only non-nullable
        /// numbers here, so their JSON values are always numbers and never null. Every other
        /// numeric field is nullable. Because each JsonProperty name pins the key, renaming a C#
        /// property does not change the output.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }
        [JsonProperty("company_no")]
        public int company_no { get; set; }
        /// <summary>
        /// account_no is typed decimal, like the percent fields, not string, and it shares their
        /// DecimalConverter for serialization.
        /// </summary>
        [JsonProperty("account_no")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal account_no { get; set; }
        /// <summary>
        /// MaxLength records a length for each string field. Nothing in this class trims or rejects
        /// a longer value; the attribute is only metadata on the property.
        /// </summary>
        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }
        /// <summary>
        /// Single-character flag fields such as debit_credit use MaxLength(1) and stay strings
        /// rather than bool or char, so the JSON carries them as one-letter strings.
        /// </summary>
        [JsonProperty("debit_credit")]
        [MaxLength(1)]
        public string debit_credit { get; set; }
        [JsonProperty("apply_subdivision")]
        [MaxLength(1)]
        public string apply_subdivision { get; set; }
        [JsonProperty("inc_exp_type")]
        [MaxLength(2)]
        public string inc_exp_type { get; set; }
        /// <summary>
        /// The percent and factor fields are decimal? so a NULL column can be held.
        /// JObject.FromObject writes a null token for them rather than leaving out the key.
        /// </summary>
        [JsonProperty("overhead_percent")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? overhead_percent { get; set; }
        [JsonProperty("overhead_formula_percent")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? overhead_formula_percent { get; set; }
        /// <summary>
        /// force_job_costing is a plain int, so it serializes as a number even though most flags in
        /// this class are one-character strings.
        /// </summary>
        [JsonProperty("force_job_costing")]
        public int force_job_costing { get; set; }
        [JsonProperty("jc_income_expense")]
        [MaxLength(1)]
        public string jc_income_expense { get; set; }
        [JsonProperty("cash_flag")]
        [MaxLength(1)]
        public string cash_flag { get; set; }
        [JsonProperty("bonding_class")]
        [MaxLength(5)]
        public string bonding_class { get; set; }
        /// <summary>
        /// record_status and the row_modified fields form the same audit block that the vendors and
        /// sales_taxes queries also select.
        /// </summary>
        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }
        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }
        /// <summary>
        /// This is the only date field; it is nullable, so a missing modification time serializes
        /// as null.
        /// </summary>
        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; }
        [JsonProperty("ovhd_alloc_income_expense")]
        [MaxLength(1)]
        public string ovhd_alloc_income_expense { get; set; }
        [JsonProperty("percent_to_allocate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? percent_to_allocate { get; set; }
        [JsonProperty("overhead_weight_factor")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? overhead_weight_factor { get; set; }
        /// <summary>
        /// account_id and company_id are string fields next to the numeric account_no and
        /// company_no. AccountDataReader selects both sets, and both are serialized.
        /// </summary>
        [JsonProperty("account_id")]
        [MaxLength(12)]
        public string account_id { get; set; }
        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }
        [JsonProperty("direct_deposit_format")]
        [MaxLength(1)]
        public string direct_deposit_format { get; set; }
        /// <summary>
        /// Report fields come in pairs, a nullable int ending in _no and a length-10 string ending
        /// in _id, for example dir_dep_exp_dsg_report_no and dir_dep_exp_dsg_report_id.
        /// </summary>
        [JsonProperty("dir_dep_exp_dsg_report_no")]
        public int? dir_dep_exp_dsg_report_no { get; set; }
        /// <summary>
        /// File path and header fields allow 255 characters, the widest MaxLength in the class.
        /// </summary>
        [JsonProperty("direct_deposit_pr_file")]
        [MaxLength(255)]
        public string direct_deposit_pr_file { get; set; }
        /// <summary>
        /// Routing and account number fields are strings here; their int? _eid counterparts appear
        /// near the end of the class.
        /// </summary>
        [JsonProperty("ach_dest_routing_num")]
        [MaxLength(10)]
        public string ach_dest_routing_num { get; set; }
        [JsonProperty("ach_dest_name")]
        [MaxLength(23)]
        public string ach_dest_name { get; set; }
        [JsonProperty("ach_origin_routing_num")]
        [MaxLength(10)]
        public string ach_origin_routing_num { get; set; }
        [JsonProperty("ach_origin_name")]
        [MaxLength(23)]
        public string ach_origin_name { get; set; }
        [JsonProperty("ach_origin_reference_code")]
        [MaxLength(8)]
        public string ach_origin_reference_code { get; set; }
        [JsonProperty("ach_company_name")]
        [MaxLength(16)]
        public string ach_company_name { get; set; }
        [JsonProperty("ach_company_id")]
        [MaxLength(10)]
        public string ach_company_id { get; set; }
        [JsonProperty("ach_pr_entry_desc")]
        [MaxLength(10)]
        public string ach_pr_entry_desc { get; set; }
        [JsonProperty("ach_pr_discretionary_data")]
        [MaxLength(20)]
        public string ach_pr_discretionary_data { get; set; }
        [JsonProperty("ach_pr_emp_identifier")]
        [MaxLength(1)]
        public string ach_pr_emp_identifier { get; set; }
        [JsonProperty("ach_pr_emp_name_format")]
        [MaxLength(1)]
        public string ach_pr_emp_name_format { get; set; }
        [JsonProperty("dir_dep_exp_dsg_report_id")]
        [MaxLength(10)]
        public string dir_dep_exp_dsg_report_id { get; set; }
        [JsonProperty("condense_on_cash_rec")]
        [MaxLength(1)]
        public string condense_on_cash_rec { get; set; }
        [JsonProperty("statement_category_no")]
        [MaxLength(10)]
        public string statement_category_no { get; set; }
        /// <summary>
        /// bank_account_num is a 17-length string, so any leading zeros in the value survive
        /// serialization.
        /// </summary>
        [JsonProperty("bank_account_num")]
        [MaxLength(17)]
        public string bank_account_num { get; set; }
        [JsonProperty("bank_account_type")]
        [MaxLength(1)]
        public string bank_account_type { get; set; }
        [JsonProperty("ach_balanced_file")]
        [MaxLength(1)]
        public string ach_balanced_file { get; set; }
        [JsonProperty("statement_category_id")]
        [MaxLength(10)]
        public string statement_category_id { get; set; }
        [JsonProperty("include_in_canned_financials")]
        [MaxLength(1)]
        public string include_in_canned_financials { get; set; }
        [JsonProperty("ach_origin_dfi_id")]
        [MaxLength(10)]
        public string ach_origin_dfi_id { get; set; }
        [JsonProperty("positive_pay_exp_dsg_report_no")]
        public int? positive_pay_exp_dsg_report_no { get; set; }
        [JsonProperty("positive_pay_export_file")]
        [MaxLength(255)]
        public string positive_pay_export_file { get; set; }
        [JsonProperty("positive_pay_exp_dsg_report_id")]
        [MaxLength(10)]
        public string positive_pay_exp_dsg_report_id { get; set; }
        [JsonProperty("ach_use_origin_routing_bal_dfi")]
        [MaxLength(1)]
        public string ach_use_origin_routing_bal_dfi { get; set; }
        [JsonProperty("ach_use_dest_routing_bal_dfi")]
        [MaxLength(1)]
        public string ach_use_dest_routing_bal_dfi { get; set; }
        [JsonProperty("ach_origin_type")]
        [MaxLength(1)]
        public string ach_origin_type { get; set; }
        [JsonProperty("account_type")]
        [MaxLength(1)]
        public string account_type { get; set; }
        [JsonProperty("gl_history_report_rollup")]
        [MaxLength(1)]
        public string gl_history_report_rollup { get; set; }
        /// <summary>
        /// Batch_No and Batch_id keep their capital B in both the property and the JSON key,
        /// matching the column names in AccountDataReader's query.
        /// </summary>
        [JsonProperty("Batch_No")]
        public int? Batch_No { get; set; }
        [JsonProperty("dir_dep_exp_header")]
        [MaxLength(255)]
        public string dir_dep_exp_header { get; set; }
        [JsonProperty("Batch_id")]
        [MaxLength(10)]
        public string Batch_id { get; set; }
        [JsonProperty("ach_ap_entry_desc")]
        [MaxLength(10)]
        public string ach_ap_entry_desc { get; set; }
        [JsonProperty("ach_ap_discretionary_data")]
        [MaxLength(20)]
        public string ach_ap_discretionary_data { get; set; }
        [JsonProperty("vnd_dir_pay_exp_header")]
        [MaxLength(255)]
        public string vnd_dir_pay_exp_header { get; set; }
        [JsonProperty("vnd_dir_pay_export_file")]
        [MaxLength(255)]
        public string vnd_dir_pay_export_file { get; set; }
        /// <summary>
        /// Each _eid field is a nullable int that shares its stem with a string field above, such
        /// as ach_dest_routing_num.
        /// </summary>
        [JsonProperty("ach_dest_routing_num_eid")]
        public int? ach_dest_routing_num_eid { get; set; }
        [JsonProperty("ach_origin_routing_num_eid")]
        public int? ach_origin_routing_num_eid { get; set; }
        [JsonProperty("bank_account_num_eid")]
        public int? bank_account_num_eid { get; set; }
        [JsonProperty("ach_origin_dfi_id_eid")]
        public int? ach_origin_dfi_id_eid { get; set; }
        [JsonProperty("dir_dep_exp_header_eid")]
        public int? dir_dep_exp_header_eid { get; set; }
        [JsonProperty("vnd_dir_pay_exp_header_eid")]
        public int? vnd_dir_pay_exp_header_eid { get; set; }
        [JsonProperty("create_addenda_records")]
        [MaxLength(1)]
        public string create_addenda_records { get; set; }
        [JsonProperty("micr_account")]
        [MaxLength(1)]
        public string micr_account { get; set; }
        /// <summary>
        /// This is the last property; like the rest, it pairs with a selected column of the same
        /// name.
        /// </summary>
        [JsonProperty("integrations_account_name")]
        [MaxLength(191)]
        public string integrations_account_name { get; set; }
    }
}
