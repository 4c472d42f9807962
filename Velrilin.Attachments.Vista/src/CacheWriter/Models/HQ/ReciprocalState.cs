/*
 * Json.NET model for one row of a country's ReciprocalStates list. It pairs a JobState and a
 * ResidentState, each up to 4 characters, with a 2-character Country, and all three are written
 * even when null.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class ReciprocalState
    {
        [JsonProperty("JobState")]
        [MaxLength(4)]
        public string JobState { get; set; }

        [JsonProperty("ResidentState")]
        [MaxLength(4)]
        public string ResidentState { get; set; }

        [JsonProperty("Country")]
        [MaxLength(2)]
        public string Country { get; set; }
    }
}
