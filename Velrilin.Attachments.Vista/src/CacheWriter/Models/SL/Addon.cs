/*
 * Json.NET model for one subcontract addon record. Each property is written under the name in its
 * JsonProperty attribute, and values marked NullValueHandling.Ignore are left out of the JSON when
 * null. MaxLength attributes give the allowed string lengths, and the decimal amounts are
 * serialized through DecimalConverter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
{
    public class Addon
    {
        [JsonProperty("SLCo")]
		public int SLCo { get; set; }
		
        /// <summary>
        /// Written as "Addon" in the JSON; a C# property cannot share the name of its enclosing
        /// class, so it is called AddonId.
        /// </summary>
        [JsonProperty("Addon")]
		public int AddonId { get; set; }
		
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
		public string Description { get; set; }
		
        [JsonProperty("Type")]
        [MaxLength(1)]
		public string Type { get; set; }
		
        [JsonProperty("Pct")]
        [JsonConverter(typeof(DecimalConverter))]
		public decimal Pct { get; set; }
		
        [JsonProperty("Amount")]
        [JsonConverter(typeof(DecimalConverter))]
		public decimal Amount { get; set; }
		
        [JsonProperty("ApplyPct")]
        [MaxLength(1)]
		public string ApplyPct { get; set; }
		
        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
		public string Phase { get; set; }
		
        [JsonProperty("JCCType", NullValueHandling = NullValueHandling.Ignore)]
		public int? JCCType { get; set; }
		
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }
		
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? UniqueAttchID { get; set; }
		
        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? PhaseGroup { get; set; }
		
        /// <summary>
        /// KeyID is non-nullable, so it is always written, and holds 0 when never set.
        /// </summary>
        [JsonProperty("KeyID")]
		public long KeyID { get; set; }
		
    }
}
