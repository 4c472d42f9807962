/*
 * Json.NET model for a frequency code with an optional description and notes; KeyId is always
 * written.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class Frequency {
        /// <summary>
        /// The JSON key Frequency maps to FrequencyCode because a member cannot be named after its
        /// enclosing class.
        /// </summary>
        [JsonProperty("Frequency")]
        [MaxLength(10)]
        public string FrequencyCode { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
