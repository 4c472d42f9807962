/*
 * Maps one job phase record to and from JSON through Json.NET, using the exact key in each
 * JsonProperty attribute. Properties marked NullValueHandling.Include write null explicitly even
 * when serializer settings drop nulls. MaxLength limits are checked only by DataAnnotations
 * validation, not by Json.NET.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class JobPhase
    {
        /// <summary>
        /// JcCo and PhaseGroup are plain ints: a missing key leaves 0, and a JSON null makes
        /// Json.NET throw.
        /// </summary>
        [JsonProperty("JCCo")]
        public int JcCo { get; set; }

        [JsonProperty("Job"), MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty("Phase"), MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include), MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Contract"), MaxLength(10)]
        public string Contract { get; set; }

        [JsonProperty("Item"), MaxLength(16)]
        public string Item { get; set; }

        /// <summary>
        /// ProjMinPct is read and written through PriviNia.Core.SchemaTools.DecimalConverter
        /// instead of Json.NET's default decimal handling.
        /// </summary>
        [JsonProperty("ProjMinPct", NullValueHandling = NullValueHandling.Include), JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal? ProjMinPct { get; set; }

        [JsonProperty("InsCode", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
        public string InsCode { get; set; }

        [JsonProperty("ActiveYN"), MaxLength(1)]
        public string ActiveYn { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public System.Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Include)]
        public int? KeyId { get; set; }

    }
}
