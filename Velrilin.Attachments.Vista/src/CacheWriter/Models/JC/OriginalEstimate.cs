/*
 * Holds one estimate line as a flat Json.NET model. It carries the JCCo, Job, PhaseGroup, Phase
 * and CostType fields used by the phase and cost-type models, plus the original hours, units and
 * cost. The two dates, the two note fields and UniqueAttchID are omitted when null. The flags and
 * amounts are always written, with a null flag string written as an explicit null.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class OriginalEstimate
    {
        /// <summary>
        /// A long here, while JobPhase declares the same JSON field as an int.
        /// </summary>
        [JsonProperty(PropertyName = "JCCo")]
        public long JcCo { get; set; }

        [JsonProperty(PropertyName = "Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty(PropertyName = "PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty(PropertyName = "Phase")]
        [MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty(PropertyName = "CostType")]
        public int CostType { get; set; }

        /// <summary>
        /// Named Um here, while PhaseCostType names the same JSON field UnitOfMeasureAbbrev. Both
        /// read and write "UM".
        /// </summary>
        [JsonProperty(PropertyName = "UM")]
        [MaxLength(3)]
        public string Um { get; set; }

        [JsonProperty(PropertyName = "BillFlag")]
        [MaxLength(1)]
        public string BillFlag { get; set; }

        [JsonProperty(PropertyName = "ItemUnitFlag")]
        [MaxLength(1)]
        public string ItemUnitFlag { get; set; }

        [JsonProperty(PropertyName = "PhaseUnitFlag")]
        [MaxLength(1)]
        public string PhaseUnitFlag { get; set; }

        [JsonProperty(PropertyName = "BuyOutYN")]
        [MaxLength(1)]
        public string BuyOutYn { get; set; }

        /// <summary>
        /// Both dates on this class are nullable and omitted when null. No converter is set, so the
        /// serializer's date settings apply.
        /// </summary>
        [JsonProperty(PropertyName = "LastProjDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastProjDate { get; set; }

        [JsonProperty(PropertyName = "Plugged")]
        [MaxLength(1)]
        public string Plugged { get; set; }

        [JsonProperty(PropertyName = "ActiveYN")]
        [MaxLength(1)]
        public string ActiveYn { get; set; }

        /// <summary>
        /// The three Orig amounts are non-nullable and share the decimal converter. A missing key
        /// reads as 0, and a JSON null fails deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "OrigHours")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigHours { get; set; }

        [JsonProperty(PropertyName = "OrigUnits")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigUnits { get; set; }

        [JsonProperty(PropertyName = "OrigCost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OrigCost { get; set; }

        /// <summary>
        /// ProjNotes and Notes have no declared length limit.
        /// </summary>
        [JsonProperty(PropertyName = "ProjNotes", NullValueHandling = NullValueHandling.Ignore)]
        public string ProjNotes { get; set; }

        [JsonProperty(PropertyName = "SourceStatus")]
        [MaxLength(1)]
        public string SourceStatus { get; set; }

        [JsonProperty(PropertyName = "InterfaceDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InterfaceDate { get; set; }

        [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty(PropertyName = "UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty(PropertyName = "KeyID")]
        public int KeyId { get; set; }
    }
}
