/*
 * Describes a Craft and Class pairing with its rates and limits as a model mapped to JSON by
 * Newtonsoft.Json. Each decimal amount goes through the DecimalConverter named on it instead of
 * Json.NET's default decimal handling. The strings and identifiers map directly through their
 * attribute keys.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class CraftClass
    {
        /// <summary>
        /// The JSON key is PRCo while the property is PrCo, and the attribute keeps the two bound.
        /// A missing key deserializes to 0.
        /// </summary>
        [JsonProperty("PRCo")]
        public int PrCo { get; set; }

        [JsonProperty("Craft")]
        [MaxLength(10)]
        public string Craft { get; set; }

        [JsonProperty("Class")]
        [MaxLength(10)]
        public string Class { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("EEOClass", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string EeoClass { get; set; }

        /// <summary>
        /// A non-nullable decimal, so the converter runs on every write and an absent key leaves 0
        /// after reading. Every other decimal here except WagePct shares this behaviour.
        /// </summary>
        [JsonProperty("OldCapLimit")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OldCapLimit { get; set; }

        [JsonProperty("NewCapLimit")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal NewCapLimit { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("WghtAvgOT")]
        [MaxLength(1)]
        public string WghtAvgOt { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        [JsonProperty("SuperWeeklyMin")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal SuperWeeklyMin { get; set; }

        [JsonProperty("CalcMethod")]
        [MaxLength(1)]
        public string CalcMethod { get; set; }

        [JsonProperty("OldBasicHourlyRate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OldBasicHourlyRate { get; set; }

        [JsonProperty("NewBasicHourlyRate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal NewBasicHourlyRate { get; set; }

        [JsonProperty("OldFringeBenefitRate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OldFringeBenefitRate { get; set; }

        [JsonProperty("NewFringeBenefitRate")]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal NewFringeBenefitRate { get; set; }

        /// <summary>
        /// The only nullable decimal in the class. With Ignore, a null WagePct is dropped from the
        /// output instead of being passed to the converter.
        /// </summary>
        [JsonProperty("WagePct", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? WagePct { get; set; }
    }
}
