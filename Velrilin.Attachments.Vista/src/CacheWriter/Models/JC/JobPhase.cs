/*
 * Models a job phase together with its cost types, so one JSON object holds the phase and every
 * cost type nested in its CostTypes list. Json.NET reads and writes both classes under the
 * attribute names. PhaseCostType is shared with PhaseMaster, so a change to it affects both
 * shapes.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class JobPhase
    {
        [JsonProperty(PropertyName = "JCCo")]
        public int JcCo { get; set; }

        [JsonProperty(PropertyName = "Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty(PropertyName = "Phase")]
        [MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty(PropertyName = "PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty(PropertyName = "Contract")]
        [MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty(PropertyName = "Item")]
        [MaxLength(16)]
        public string Item { get; set; }

        [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        /// <summary>
        /// Nullable here, unlike the same JSON field on Job and PhaseMaster. A missing or null
        /// value stays null and is left out of written JSON.
        /// </summary>
        [JsonProperty(PropertyName = "ProjMinPct", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ProjMinPct { get; set; }

        [JsonProperty(PropertyName = "InsCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InsCode { get; set; }

        [JsonProperty(PropertyName = "ActiveYN")]
        [MaxLength(1)]
        public string ActiveYn { get; set; }

        [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty(PropertyName = "UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty(PropertyName = "KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// No NullValueHandling is set, so a null list is written as "CostTypes": null rather than
        /// omitted. An empty list is written as [].
        /// </summary>
        [JsonProperty(PropertyName = "CostTypes")]
        public List<PhaseCostType> CostTypes { get; set; }
    }

    public class PhaseCostType
    {
        [JsonProperty(PropertyName = "CostType")]
        public int CostType { get; set; }

        [JsonProperty(PropertyName = "BillFlag")]
        [MaxLength(1)]
        public string BillFlag { get; set; }

        /// <summary>
        /// The C# name is spelled out while the JSON name stays "UM". The three-character limit
        /// applies only under validation.
        /// </summary>
        [JsonProperty(PropertyName = "UM")]
        [MaxLength(3)]
        public string UnitOfMeasureAbbrev { get; set; }

        [JsonProperty(PropertyName = "ItemUnitFlag")]
        [MaxLength(1)]
        public string ItemUnitFlag { get; set; }

        [JsonProperty(PropertyName = "PhaseUnitFlag")]
        [MaxLength(1)]
        public string PhaseUnitFlag { get; set; }

        [JsonProperty(PropertyName = "ActiveYN")]
        [MaxLength(1)]
        public string ActiveYn { get; set; }

        /// <summary>
        /// JsonIgnore keeps this property out of JSON in both directions. After deserialization it
        /// stays 0 until code sets it.
        /// </summary>
        [JsonIgnore]
        public int PhaseKeyId { get; set; }
    }
}
