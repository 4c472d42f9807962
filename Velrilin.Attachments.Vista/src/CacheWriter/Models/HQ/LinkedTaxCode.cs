/*
 * Json.NET model that links one tax code to another within a tax group.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class LinkedTaxCode
    {
        [JsonProperty("TaxGroup")]
        public int TaxGroup { get; set; }

        /// <summary>
        /// TaxCode and TaxLink share the 12-character limit, and both are always written, as null
        /// when unset.
        /// </summary>
        [JsonProperty("TaxCode")]
        [MaxLength(12)]
        public string TaxCode { get; set; }

        [JsonProperty("TaxLink")]
        [MaxLength(12)]
        public string TaxLink { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
