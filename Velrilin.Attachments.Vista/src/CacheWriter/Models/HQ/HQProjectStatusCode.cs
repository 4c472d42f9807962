/*
 * Json.NET model for a project status code with an optional description, an active flag and a sort
 * position. Unlike the neighbouring code models, it has no Notes property.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class HQProjectStatusCode
    {
        [JsonProperty("ProjectStatusCode")]
        [MaxLength(10)]
        public string ProjectStatusCode { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        /// <summary>
        /// ActiveLookup is a one-character string, and it is omitted when null, not written as
        /// null.
        /// </summary>
        [JsonProperty("ActiveLookup", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string ActiveLookup { get; set; }

        /// <summary>
        /// StatusOrder is nullable, so an unordered status keeps null instead of sorting as 0, and
        /// it is left out of the output.
        /// </summary>
        [JsonProperty("StatusOrder", NullValueHandling = NullValueHandling.Ignore)]
        public int? StatusOrder { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
