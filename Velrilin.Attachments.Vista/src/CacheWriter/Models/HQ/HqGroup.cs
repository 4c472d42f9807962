/*
 * Json.NET model for a numbered group, keyed by the integer Grp, with optional description, notes
 * and attachment id.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class HqGroup
    {
        /// <summary>
        /// Grp is non-nullable, so a missing key yields 0 and a JSON null throws on
        /// deserialization.
        /// </summary>
        [JsonProperty("Grp")]
        public int Grp { get; set; }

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
