/*
 * Describes a phase with its cost types but with no job or company field, in the JSON shape
 * Json.NET reads and writes. It reuses PhaseCostType from the job-phase model. C# names such as
 * PhaseCode and ProjectedMinimumPercentage differ from their JSON names, so only the attributes
 * decide the wire format.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public class PhaseMaster
    {
        [JsonProperty(PropertyName = "Phase")]
        [MaxLength(20)]
        public string PhaseCode { get; set; }

        [JsonProperty(PropertyName = "PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "ProjMinPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ProjectedMinimumPercentage { get; set; }

        [JsonProperty(PropertyName = "Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty(PropertyName = "KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// Declared as IEnumerable, which Json.NET fills with a List when reading. No
        /// NullValueHandling is set, so a null is written as an explicit null.
        /// </summary>
        [JsonProperty(PropertyName = "CostTypes")]
        public virtual IEnumerable<PhaseCostType> CostTypes { get; set; }
    }
}
