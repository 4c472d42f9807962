/*
 * Json.NET model for an earnings type keyed by an integer code, with an optional description and a
 * decimal annual limit.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class EarnType
    {
        /// <summary>
        /// The JSON key EarnType is bound to EarningType because a member cannot share the name of
        /// its class.
        /// </summary>
        [JsonProperty("EarnType")]
        public int EarningType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// AnnualLimit is non-nullable and always written, as 0 when unset. Its reading and writing
        /// go through DecimalConverter.
        /// </summary>
        [JsonProperty("AnnualLimit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal AnnualLimit { get; set; }
    }
}
