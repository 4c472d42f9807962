/*
 * Defines the row shape that JobPhasesDataReader fills from the job_phases table and turns into
 * one JObject per row. Several properties force null output through NullValueHandling.Include,
 * while the rest follow the serializer's own null setting.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    public class JobPhase
    {
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("job_no")]
        [MaxLength(10)]
        public string job_no { get; set; }

        [JsonProperty("phase_no")]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }

        /// <summary>
        /// A property-level NullValueHandling.Include overrides the serializer setting, so
        /// cost_code_method, the row_modified fields, the *_id strings and phq_imported still
        /// appear as explicit nulls even when the serializer is set to ignore nulls.
        /// </summary>
        [JsonProperty("cost_code_method", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(1)]
        public string cost_code_method { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        [JsonProperty("row_modified_by", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on", NullValueHandling = NullValueHandling.Include)]
        public DateTime? row_modified_on { get; set; }

        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("company_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("job_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string job_id { get; set; }

        [JsonProperty("phase_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string phase_id { get; set; }

        /// <summary>
        /// phase_status, description and record_status have no such override, so under
        /// null-ignoring settings a null value here drops the key from the JSON entirely.
        /// </summary>
        [JsonProperty("phase_status")]
        [MaxLength(1)]
        public string phase_status { get; set; }

        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }

        [JsonProperty("phq_imported", NullValueHandling = NullValueHandling.Include)]
        public DateTime? phq_imported { get; set; }
    }
}
