/*
 * Defines the JSON shape of a firm type: a code with optional Description, Notes and
 * UniqueAttchID, plus a KeyID that is always written.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
    public class FirmType
    {
        /// <summary>
        /// C# forbids a member named like its enclosing type, so the property is FirmTypeFirmType
        /// and JsonProperty maps it back to the "FirmType" key.
        /// </summary>
        [JsonProperty("FirmType")]
        [MaxLength(10)]
        public string FirmTypeFirmType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
    }
}
