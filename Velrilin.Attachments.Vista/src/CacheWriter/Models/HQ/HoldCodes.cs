/*
 * Json.NET model for a hold code. The code and KeyId are always written; the description, notes
 * and attachment id are omitted when null.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class HoldCodes {
        [JsonProperty("HoldCode")]
        [MaxLength(10)]
        public string HoldCode { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// KeyId is non-nullable and reads as 0 when absent.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
