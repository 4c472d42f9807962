/*
 * Describes one sales tax record exchanged as JSON. Each JsonProperty name equals its property
 * name, so renaming a C# property leaves the wire field unchanged. MaxLength records the string
 * limits, and every decimal goes through DecimalConverter. Most codes appear twice: a _no value
 * and a matching _id value of up to 10 characters. This holds for tax, company, phase, cost code,
 * cost class and state tax group, and for the ar_ and ap_sales_ variants.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1._Models
{
    public class SalesTax
    {
        /// <summary>
        /// This is a non-nullable int. A missing property leaves 0, and an explicit JSON null fails
        /// deserialization under Newtonsoft's default handling.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("company_no")]
        public int company_no { get; set; }

        /// <summary>
        /// tax_no allows 5 characters, while its tax_id counterpart allows 10. Cost class and state
        /// tax group numbers share the 5-character limit, and phase and cost code numbers allow 10.
        /// </summary>
        [JsonProperty("tax_no")]
        [MaxLength(5)]
        public string tax_no { get; set; }

        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }

        /// <summary>
        /// force_pay, use_tax_flag, record_status, ar_use_tax_flag and allow_negative_adj_use_tax
        /// are each capped at one character. This class does not restrict which character they
        /// hold.
        /// </summary>
        [JsonProperty("force_pay")]
        [MaxLength(1)]
        public string force_pay { get; set; }

        /// <summary>
        /// The nullable decimals, from rate through the gl_ fields, stay null when the property is
        /// absent instead of becoming 0.
        /// </summary>
        [JsonProperty("rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? rate { get; set; }

        [JsonProperty("gl_tax_payable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_tax_payable { get; set; }

        [JsonProperty("gl_use_tax_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_use_tax_expense { get; set; }

        [JsonProperty("gl_use_tax_accrued")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_use_tax_accrued { get; set; }

        [JsonProperty("misc_taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? misc_taxable { get; set; }

        [JsonProperty("freight_taxable")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? freight_taxable { get; set; }

        [JsonProperty("use_tax_flag")]
        [MaxLength(1)]
        public string use_tax_flag { get; set; }

        [JsonProperty("phase_no")]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("cost_code_no")]
        [MaxLength(10)]
        public string cost_code_no { get; set; }

        [JsonProperty("cost_class_no")]
        [MaxLength(5)]
        public string cost_class_no { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        /// <summary>
        /// This is nullable here, unlike in SalesTaxRate, so an absent timestamp stays null.
        /// </summary>
        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; }

        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("cost_class_id")]
        [MaxLength(10)]
        public string cost_class_id { get; set; }

        [JsonProperty("cost_code_id")]
        [MaxLength(10)]
        public string cost_code_id { get; set; }

        [JsonProperty("phase_id")]
        [MaxLength(10)]
        public string phase_id { get; set; }

        [JsonProperty("tax_id")]
        [MaxLength(10)]
        public string tax_id { get; set; }

        [JsonProperty("state_tax_group_no")]
        [MaxLength(5)]
        public string state_tax_group_no { get; set; }

        /// <summary>
        /// state_percent, county_percent and other_percent are non-nullable. An absent value
        /// becomes 0, and these fields are never null when serialized.
        /// </summary>
        [JsonProperty("state_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal state_percent { get; set; }

        [JsonProperty("county_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal county_percent { get; set; }

        [JsonProperty("other_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal other_percent { get; set; }

        /// <summary>
        /// The ar_ group repeats use_tax_flag, gl_use_tax_expense, gl_use_tax_accrued and the
        /// phase, cost code and cost class numbers with the same types and limits (1, nullable
        /// decimal, 10, 10, 5).
        /// </summary>
        [JsonProperty("ar_use_tax_flag")]
        [MaxLength(1)]
        public string ar_use_tax_flag { get; set; }

        [JsonProperty("ar_gl_use_tax_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ar_gl_use_tax_expense { get; set; }

        [JsonProperty("ar_gl_use_tax_accrued")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ar_gl_use_tax_accrued { get; set; }

        [JsonProperty("ar_phase_no")]
        [MaxLength(10)]
        public string ar_phase_no { get; set; }

        [JsonProperty("ar_cost_code_no")]
        [MaxLength(10)]
        public string ar_cost_code_no { get; set; }

        [JsonProperty("ar_cost_class_no")]
        [MaxLength(5)]
        public string ar_cost_class_no { get; set; }

        /// <summary>
        /// The ap_sales_ phase, cost code and cost class fields that follow repeat the 10, 10 and 5
        /// limits of the unprefixed numbers, and each of their _id fields allows 10.
        /// </summary>
        [JsonProperty("gl_sales_tax_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_sales_tax_expense { get; set; }

        [JsonProperty("ap_sales_phase_no")]
        [MaxLength(10)]
        public string ap_sales_phase_no { get; set; }

        [JsonProperty("ap_sales_cost_code_no")]
        [MaxLength(10)]
        public string ap_sales_cost_code_no { get; set; }

        [JsonProperty("ap_sales_cost_class_no")]
        [MaxLength(5)]
        public string ap_sales_cost_class_no { get; set; }

        [JsonProperty("ap_sales_cost_class_id")]
        [MaxLength(10)]
        public string ap_sales_cost_class_id { get; set; }

        [JsonProperty("ap_sales_cost_code_id")]
        [MaxLength(10)]
        public string ap_sales_cost_code_id { get; set; }

        [JsonProperty("ap_sales_phase_id")]
        [MaxLength(10)]
        public string ap_sales_phase_id { get; set; }

        [JsonProperty("ar_cost_class_id")]
        [MaxLength(10)]
        public string ar_cost_class_id { get; set; }

        [JsonProperty("ar_cost_code_id")]
        [MaxLength(10)]
        public string ar_cost_code_id { get; set; }

        [JsonProperty("ar_phase_id")]
        [MaxLength(10)]
        public string ar_phase_id { get; set; }

        [JsonProperty("state_tax_group_id")]
        [MaxLength(10)]
        public string state_tax_group_id { get; set; }

        [JsonProperty("allow_negative_adj_use_tax")]
        [MaxLength(1)]
        public string allow_negative_adj_use_tax { get; set; }

        /// <summary>
        /// provider is capped at 5 characters, as it is in SalesTaxRate.
        /// </summary>
        [JsonProperty("provider")]
        [MaxLength(5)]
        public string provider { get; set; }
    }
}
