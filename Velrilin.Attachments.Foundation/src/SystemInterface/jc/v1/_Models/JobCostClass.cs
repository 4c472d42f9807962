/*
 * Defines the row shape that JobCostClassesDataReader fills from the job_budgets table and turns
 * into one JObject per row. Each JsonProperty name matches its property name, so the JSON keys are
 * the same snake_case names. The estimate decimals are nullable and go through DecimalConverter,
 * and string columns carry MaxLength limits. The type holds no logic and no shared state.
 */
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    public class JobCostClass
    {
        /// <summary>
        /// company_no, row_unique_id and record_guid are non-nullable value types, so an unset one
        /// reads as 0 or Guid.Empty rather than null; the dates and estimates are nullable and can
        /// carry null through to the JObject.
        /// </summary>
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

        [JsonProperty("cost_class_no")]
        [MaxLength(5)]
        public string cost_class_no { get; set; }

        /// <summary>
        /// The six estimates come in two matching sets, original and adjusted, each with dollars,
        /// units and unit price; all six use the same nullable type and converter, so a change to
        /// one set's handling should be mirrored in the other.
        /// </summary>
        [JsonProperty("orig_est_dollars")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? orig_est_dollars { get; set; }

        [JsonProperty("orig_est_units")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? orig_est_units { get; set; }

        [JsonProperty("orig_est_unit_price")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? orig_est_unit_price { get; set; }

        [JsonProperty("adj_est_dollars")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? adj_est_dollars { get; set; }

        [JsonProperty("adj_est_units")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? adj_est_units { get; set; }

        [JsonProperty("adj_est_unit_price")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? adj_est_unit_price { get; set; }

        [JsonProperty("active")]
        [MaxLength(1)]
        public string active { get; set; }

        [JsonProperty("start_date")]
        public DateTime? start_date { get; set; }

        [JsonProperty("completion_date")]
        public DateTime? completion_date { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on")]
        public DateTime? row_modified_on { get; set; }

        /// <summary>
        /// A plain int, so it is always written as a number and never omitted as null.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        /// <summary>
        /// The *_id strings are separate columns beside the *_no keys above; nothing here derives
        /// one from the other, so both must be kept in step by whatever fills them.
        /// </summary>
        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("cost_class_id")]
        [MaxLength(10)]
        public string cost_class_id { get; set; }

        [JsonProperty("cost_code_id")]
        [MaxLength(10)]
        public string cost_code_id { get; set; }

        [JsonProperty("job_id")]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("phase_id")]
        [MaxLength(10)]
        public string phase_id { get; set; }

        /// <summary>
        /// Nullable like the other estimates, so a row with no cost-to-complete estimate keeps null.
        /// </summary>
        [JsonProperty("orig_est_cost_to_comp")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? orig_est_cost_to_comp { get; set; }

        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        [JsonProperty("phq_imported")]
        public DateTime? phq_imported { get; set; }
    }
}
