/*
 * Json.NET model for a compliance code record. Description, Notes and UniqueAttchId are omitted
 * when null, while CompCode, CompType, Verify and AllInvoiceYn are always written, as JSON null if
 * unset.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class ComplianceCodes
    {
        [JsonProperty("CompCode")]
        [MaxLength(10)]
        public string CompCode { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("CompType")]
        [MaxLength(1)]
        public string CompType { get; set; }

        [JsonProperty("Verify")]
        [MaxLength(1)]
        public string Verify { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// The JSON key AllInvoiceYN maps to the differently cased AllInvoiceYn, so the attribute
        /// string must be kept if the property is renamed.
        /// </summary>
        [JsonProperty("AllInvoiceYN")]
        [MaxLength(1)]
        public string AllInvoiceYn { get; set; }

        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
