/*
 * Defines a flat data holder for a cost code record, serialized by Newtonsoft.Json with each
 * property pinned to a JSON key through JsonProperty. Most codes appear as a pair of a _no field
 * and an _id field, such as cost_class_no and cost_class_id, and each field declares its own
 * MaxLength. The three nullable decimals pass through DecimalConverter. The non-nullable numeric
 * and Guid fields fall back to their defaults when a key is absent. The class has no methods, so
 * nothing inside it checks that paired fields agree.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    using System;
    using Newtonsoft.Json;
    using PriviNia.Core.ServiceConfigSchema.Attributes;
    using PriviNia.Core.SchemaTools;

    public class CostCode
    {
        [JsonProperty("row_unique_id")]

        public int row_unique_id { get; set; }
        [JsonProperty("company_no")]

        public int company_no { get; set; }
        [JsonProperty("cost_code_no")]
        [MaxLength(10)]
        public string cost_code_no { get; set; }
        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }
        [JsonProperty("unit_of_measure")]
        [MaxLength(5)]
        public string unit_of_measure { get; set; }
        [JsonProperty("production_method")]
        [MaxLength(2)]
        public string production_method { get; set; }
        [JsonProperty("cost_basis")]
        [MaxLength(1)]
        public string cost_basis { get; set; }
        [JsonProperty("compute_variance")]
        [MaxLength(1)]
        public string compute_variance { get; set; }
        [JsonProperty("archive")]
        [MaxLength(1)]
        public string archive { get; set; }
        /// <summary>
        /// Declared with the same MaxLength of 5 as cost_class_no on CostClass, so a value within
        /// the width there also fits the declared width here.
        /// </summary>
        [JsonProperty("cost_class_no")]
        [MaxLength(5)]
        public string cost_class_no { get; set; }
        [JsonProperty("certified_payroll")]
        [MaxLength(1)]
        public string certified_payroll { get; set; }
        [JsonProperty("ignore_home_job")]
        [MaxLength(1)]
        public string ignore_home_job { get; set; }
        [JsonProperty("wc_class_no")]
        [MaxLength(5)]
        public string wc_class_no { get; set; }
        /// <summary>
        /// Nullable, so an absent or null JSON value stays null instead of becoming zero. When a
        /// value is present, DecimalConverter converts it.
        /// </summary>
        [JsonProperty("gl_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_expense { get; set; }
        [JsonProperty("default_phase_no")]
        [MaxLength(10)]
        public string default_phase_no { get; set; }
        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }
        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }
        /// <summary>
        /// A nullable DateTime with no converter, so Newtonsoft.Json's default date handling
        /// applies to this timestamp.
        /// </summary>
        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; }
        [JsonProperty("cost_code_group_no")]
        [MaxLength(10)]
        public string cost_code_group_no { get; set; }
        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }
        [JsonProperty("cost_class_id")]
        [MaxLength(10)]
        public string cost_class_id { get; set; }
        [JsonProperty("cost_code_group_id")]
        [MaxLength(10)]
        public string cost_code_group_id { get; set; }
        [JsonProperty("cost_code_id")]
        [MaxLength(10)]
        public string cost_code_id { get; set; }
        [JsonProperty("default_phase_id")]
        [MaxLength(10)]
        public string default_phase_id { get; set; }
        [JsonProperty("wc_class_id")]
        [MaxLength(10)]
        public string wc_class_id { get; set; }
        [JsonProperty("equipment_service_repair")]
        [MaxLength(1)]
        public string equipment_service_repair { get; set; }
        [JsonProperty("dept_no")]
        [MaxLength(5)]
        public string dept_no { get; set; }
        [JsonProperty("ap_invoice_gl_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ap_invoice_gl_expense { get; set; }
        [JsonProperty("use_in_jc_ovhd_calc")]
        [MaxLength(1)]
        public string use_in_jc_ovhd_calc { get; set; }
        [JsonProperty("ovhd_rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ovhd_rate { get; set; }
        [JsonProperty("dept_id")]
        [MaxLength(10)]
        public string dept_id { get; set; }
        /// <summary>
        /// Both general liability fields declare a width of 15, wider than the 10 used by the other
        /// _id fields.
        /// </summary>
        [JsonProperty("gen_liab_class_no")]
        [MaxLength(15)]
        public string gen_liab_class_no { get; set; }
        [JsonProperty("gen_liab_class_id")]
        [MaxLength(15)]
        public string gen_liab_class_id { get; set; }
        /// <summary>
        /// A non-nullable Guid, so a payload without record_guid leaves the default value instead
        /// of null.
        /// </summary>
        [JsonProperty("record_guid")]

        public Guid record_guid { get; set; }
        /// <summary>
        /// earn_type_no is limited to 5 characters while its paired earn_type_id allows 10, the
        /// same split seen for cost_class, wc_class and dept.
        /// </summary>
        [JsonProperty("earn_type_no")]
        [MaxLength(5)]
        public string earn_type_no { get; set; }
        [JsonProperty("earn_type_id")]
        [MaxLength(10)]
        public string earn_type_id { get; set; }

    }
}
