/*
 * Holds one estimate row for a job phase and cost type, serialized with Json.NET under the keys in
 * each JsonProperty attribute. Most flags are one-character strings limited by MaxLength(1), which
 * only a DataAnnotations validator checks; Json.NET accepts longer text. The three Orig amounts
 * are non-nullable decimals that pass through PriviNia.Core.SchemaTools.DecimalConverter. Dates,
 * notes and identifiers are nullable and are written as explicit nulls.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class OriginalEstimate
    {
        /// <summary>
        /// JcCo is long here while the job phase model uses int, so a value such as 3000000000 fits
        /// this model but not that one.
        /// </summary>
        [JsonProperty("JCCo")]
        public long JcCo { get; set; }

        [JsonProperty("Job"), MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("PhaseGroup")]
        public int PhaseGroup { get; set; }

        [JsonProperty("Phase"), MaxLength(20)]
        public string Phase { get; set; }

        [JsonProperty("CostType")]
        public int CostType { get; set; }

        [JsonProperty("UM"), MaxLength(3)]
        public string Um { get; set; }

        [JsonProperty("BillFlag"), MaxLength(1)]
        public string BillFlag { get; set; }

        [JsonProperty("ItemUnitFlag"), MaxLength(1)]
        public string ItemUnitFlag { get; set; }

        [JsonProperty("PhaseUnitFlag"), MaxLength(1)]
        public string PhaseUnitFlag { get; set; }

        [JsonProperty("BuyOutYN"), MaxLength(1)]
        public string BuyOutYn { get; set; }

        /// <summary>
        /// Nullable, so an absent or null key yields null rather than DateTime.MinValue, and
        /// Include writes it back as null.
        /// </summary>
        [JsonProperty("LastProjDate", NullValueHandling = NullValueHandling.Include)]
        public System.DateTime? LastProjDate { get; set; }

        [JsonProperty("Plugged"), MaxLength(1)]
        public string Plugged { get; set; }

        [JsonProperty("ActiveYN"), MaxLength(1)]
        public string ActiveYn { get; set; }

        /// <summary>
        /// Non-nullable, so an estimate without this key deserializes with 0m, which cannot be told
        /// apart from a real zero.
        /// </summary>
        [JsonProperty("OrigHours"), JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OrigHours { get; set; }

        [JsonProperty("OrigUnits"), JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OrigUnits { get; set; }

        [JsonProperty("OrigCost"), JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
        public decimal OrigCost { get; set; }

        [JsonProperty("ProjNotes", NullValueHandling = NullValueHandling.Include)]
        public string ProjNotes { get; set; }

        /// <summary>
        /// SourceStatus has no NullValueHandling.Include, so under settings that ignore nulls, a
        /// null value is left out of the output rather than written as null.
        /// </summary>
        [JsonProperty("SourceStatus"), MaxLength(1)]
        public string SourceStatus { get; set; }

        [JsonProperty("InterfaceDate", NullValueHandling = NullValueHandling.Include)]
        public System.DateTime? InterfaceDate { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public System.Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Include)]
        public int? KeyId { get; set; }

    }
}
