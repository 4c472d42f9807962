/*
 * Defines the row shape that JobCostCodesDataReader fills from the job_costcodes table and turns
 * into one JObject per row, keyed by the snake_case JsonProperty names. The type pairs numeric or
 * short *_no codes with longer *_id strings. It keeps amounts and quantities as nullable decimals
 * read through DecimalConverter and holds many one-character flag columns as strings. It carries
 * no behaviour or shared state, so its only rules are the nullability of each property and the
 * MaxLength values on the strings.
 */
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    public class JobCostCode
    {
        /// <summary>
        /// Non-nullable int, so a row always serializes a numeric row_unique_id, 0 if never set.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("job_no")]
        [MaxLength(10)]
        public string job_no { get; set; }

        [JsonProperty("phase_no")]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("cost_code_no")]
        [MaxLength(10)]
        public string cost_code_no { get; set; }

        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }

        /// <summary>
        /// The one-character columns such as cost_basis, cost_code_status, compute_variance and
        /// archive are strings limited to length 1, not chars or bools, so a null or empty value
        /// can be held without a conversion error.
        /// </summary>
        [JsonProperty("cost_basis")]
        [MaxLength(1)]
        public string cost_basis { get; set; }

        [JsonProperty("cost_code_status")]
        [MaxLength(1)]
        public string cost_code_status { get; set; }

        [JsonProperty("compute_variance")]
        [MaxLength(1)]
        public string compute_variance { get; set; }

        /// <summary>
        /// um_no allows 5 characters while its partner um_id below allows 10, the same 5-to-10
        /// split as wc_class_no and wc_class_id; keep each pair's limits apart when changing
        /// either.
        /// </summary>
        [JsonProperty("um_no")]
        [MaxLength(5)]
        public string um_no { get; set; }

        [JsonProperty("production_method")]
        [MaxLength(2)]
        public string production_method { get; set; }

        [JsonProperty("archive")]
        [MaxLength(1)]
        public string archive { get; set; }

        /// <summary>
        /// The quantities, bid_amount and both gl expense columns share the nullable decimal type
        /// and DecimalConverter, so a missing amount stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("original_quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? original_quantity { get; set; }

        [JsonProperty("adjusting_quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? adjusting_quantity { get; set; }

        [JsonProperty("bid_amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? bid_amount { get; set; }

        [JsonProperty("certified_payroll")]
        [MaxLength(1)]
        public string certified_payroll { get; set; }

        [JsonProperty("ignore_home_job")]
        [MaxLength(1)]
        public string ignore_home_job { get; set; }

        [JsonProperty("wc_class_no")]
        [MaxLength(5)]
        public string wc_class_no { get; set; }

        [JsonProperty("cost_code_method")]
        [MaxLength(1)]
        public string cost_code_method { get; set; }

        [JsonProperty("gl_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_expense { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; }

        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("cost_code_id")]
        [MaxLength(10)]
        public string cost_code_id { get; set; }

        [JsonProperty("job_id")]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("phase_id")]
        [MaxLength(10)]
        public string phase_id { get; set; }

        [JsonProperty("um_id")]
        [MaxLength(10)]
        public string um_id { get; set; }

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

        [JsonProperty("dept_id")]
        [MaxLength(10)]
        public string dept_id { get; set; }

        /// <summary>
        /// Unlike the other no/id pairs, gen_liab_class_no and gen_liab_class_id both allow 15
        /// characters.
        /// </summary>
        [JsonProperty("gen_liab_class_no")]
        [MaxLength(15)]
        public string gen_liab_class_no { get; set; }

        [JsonProperty("gen_liab_class_id")]
        [MaxLength(15)]
        public string gen_liab_class_id { get; set; }

        /// <summary>
        /// record_guid is non-nullable, so an unset value serializes as Guid.Empty, while
        /// phq_imported below is a nullable date that can stay null.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        [JsonProperty("phq_imported")]
        public DateTime? phq_imported { get; set; }
    }
}
