/*
 * A data class for one cost type record as Json.NET maps it, with its properties listed
 * alphabetically and no logic. CostType, KeyId and PhaseGroup are non-nullable ints that are
 * always written, and every other property uses Ignore, so it is left out of the output when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class JcCostType
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Abbreviation { get; set; }

        [JsonProperty]
        public int CostType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// The property name JobCostTypeCategory differs from its JSON key JBCostTypeCategory.
        /// Renaming the property leaves the JSON unchanged, but the key itself must stay as given.
        /// </summary>
        [JsonProperty("JBCostTypeCategory", NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string JobCostTypeCategory { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? LinkProgress { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty]
        public int PhaseGroup { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), MaxLength(1)]
        public string TrackHours { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
    }
}
