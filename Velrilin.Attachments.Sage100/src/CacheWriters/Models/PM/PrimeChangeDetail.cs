/*
 * Describes one prime change line held in a change order's PrimeChangeDetails array, as a Json.NET
 * object with fixed JSON keys and no behavior. MaxLength attributes are not enforced by Json.NET,
 * only by a DataAnnotations validator.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.PM
{
    public class PrimeChangeDetail
    {
        /// <summary>
        /// As in BudgetAndSubChangeDetail, each line carries two Guids, _idnum and _idref, plus a
        /// RecordId and LineId pair; all of them are always written.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        [JsonProperty("_idref")]
        public Guid Idref { get; set; }

        [JsonProperty("RecordId")]
        public long RecordId { get; set; }

        [JsonProperty("LineId")]
        public int LineId { get; set; }

        [JsonProperty("Description")]
        [MaxLength(100)]
        public string Description { get; set; }

        /// <summary>
        /// The five amounts and rates all go through DecimalConverter, so their JSON format follows
        /// that converter rather than Json.NET's default.
        /// </summary>
        [JsonProperty("Estimated")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Estimated { get; set; }

        [JsonProperty("Oh_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Oh_Rate { get; set; }

        [JsonProperty("Profit_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Profit_Rate { get; set; }

        [JsonProperty("Requested")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Requested { get; set; }

        [JsonProperty("Approved")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Approved { get; set; }

        /// <summary>
        /// Cost_Code and Cost_Type are nullable and left out of the output when null; Cost_Code
        /// still passes through DecimalConverter.
        /// </summary>
        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_Code { get; set; }

        [JsonProperty("Cost_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Cost_Type { get; set; }

        [JsonProperty("User_Defined")]
        [MaxLength(40)]
        public string User_Defined { get; set; }

        /// <summary>
        /// Notes has no MaxLength and no NullValueHandling, so it is written as null when unset.
        /// </summary>
        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// The four audit fields use lowercase keys and are omitted when null.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Updusr { get; set; }
    }
}
