/*
 * Holds one direct deposit entry. Properties without JsonProperty are keyed by their C# names, and
 * Pct and Amount stay strings, so no numeric parsing happens here.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class DirectDeposit
    {
        public int? Seq { get; set; }
        public string RoutingId { get; set; }
        public string BankAcct { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Frequency { get; set; }
        public string Method { get; set; }
        public string Pct { get; set; }
        public string Amount { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// JsonIgnore keeps EmployeeKeyId out of the JSON in both directions, so it is never read
        /// from or written to the payload.
        /// </summary>
        [JsonIgnore]
        public int EmployeeKeyId { get; set; }
    }
}
