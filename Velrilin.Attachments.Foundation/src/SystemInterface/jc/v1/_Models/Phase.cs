/*
 * Defines the row shape for the phases table that PhasesDataReader fills and joins with custom
 * field data. Its ten properties line up with the ten columns named in that reader's query, so a
 * property added here has no column in the query to fill it.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models
{
    public class Phase
    {
        [JsonProperty("company_no")]
        public int company_no { get; set; }

        [JsonProperty("phase_no")]
        [MaxLength(10)]
        public string phase_no { get; set; }

        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }

        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }

        /// <summary>
        /// These keys keep an explicit null in the output even under null-ignoring serializer
        /// settings, unlike description and record_status.
        /// </summary>
        [JsonProperty("row_modified_by", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(32)]
        public string row_modified_by { get; set; }

        [JsonProperty("row_modified_on", NullValueHandling = NullValueHandling.Include)]
        public DateTime? row_modified_on { get; set; }

        /// <summary>
        /// row_unique_id is the key PhasesDataReader matches custom field rows on; as a
        /// non-nullable int it is always present in each phase JObject.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }

        [JsonProperty("company_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string company_id { get; set; }

        [JsonProperty("phase_id", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string phase_id { get; set; }

        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }
    }
}
