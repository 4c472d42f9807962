/*
 * A flat model whose properties map by their own names, underscores included, to JSON fields
 * through Newtonsoft.Json. Most string and date properties carry NullValueHandling.Ignore. A null
 * value in one of them is left out of serialized JSON, and a JSON null does not overwrite it when
 * the object is read.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class StandardCategory
    {
        /// <summary>
        /// No attribute, so a null Category is still written out as an explicit JSON null.
        /// </summary>
        public string Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Accumulate_As { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cost_Account_A { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cost_Account_B { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cost_Account_C { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cost_Unit_Description { get; set; }

        /// <summary>
        /// A non-nullable bool is always serialized, and reads as false when the JSON lacks it.
        /// </summary>
        public bool Send_Cost_to_Billings { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Exempt_Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }

        /// <summary>
        /// Nullable, so an absent stamp stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
    }
}
