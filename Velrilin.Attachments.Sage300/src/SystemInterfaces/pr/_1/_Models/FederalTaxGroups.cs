/*
 * Holds one federal tax group as a flat record for Json.NET, with ten fixed string slots Tax_1 to
 * Tax_10 rather than a collection. Every property except Federal is dropped from the JSON when
 * null, and no member computes or checks another.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    public class FederalTaxGroups
    {
        /// <summary>
        /// Federal is the only property without NullValueHandling.Ignore, so under default
        /// serializer settings a null value is still written as "Federal": null.
        /// </summary>
        public string Federal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// No JSON name is given here, so the C# property name is the key on the wire and renaming
        /// it changes the JSON. A group with fewer than ten taxes leaves the unused slots null, and
        /// those slots are then omitted on write.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_4 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_7 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_8 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_9 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tax_10 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Federal_Tax_Group_Notes { get; set; }
    }
}
