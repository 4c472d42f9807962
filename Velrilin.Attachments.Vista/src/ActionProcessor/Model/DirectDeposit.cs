/*
 * Carries one direct-deposit row as a JSON payload. Json.NET maps each property to its wire name.
 * The MaxLength attributes cap string lengths only when DataAnnotations validation runs, not
 * during JSON conversion.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class DirectDeposit
    {
        /// <summary>
        /// PrCo, Employee and Seq are plain ints, so a key missing from incoming JSON leaves the
        /// value at 0.
        /// </summary>
        [JsonProperty("PRCo")]
        public int PrCo { get; set; }

        [JsonProperty("Employee")]
        public int Employee { get; set; }

        [JsonProperty("Seq")]
        public int Seq { get; set; }

        [JsonProperty("RoutingId")]
        [MaxLength(10)]
        public string RoutingId { get; set; }

        [JsonProperty("BankAcct")]
        [MaxLength(20)]
        public string BankAcct { get; set; }

        [JsonProperty("Type")]
        [MaxLength(1)]
        public string Type { get; set; }

        [JsonProperty("Status")]
        [MaxLength(1)]
        public string Status { get; set; }

        [JsonProperty("Frequency", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Frequency { get; set; }

        [JsonProperty("Method")]
        [MaxLength(1)]
        public string Method { get; set; }

        /// <summary>
        /// Pct and Amount are both nullable and omitted when null, so a payload may carry either
        /// one, both or neither; the model does not require exactly one of them.
        /// </summary>
        [JsonProperty("Pct", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? Pct { get; set; }

        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? Amount { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        public int? KeyId { get; set; }
    }
}
