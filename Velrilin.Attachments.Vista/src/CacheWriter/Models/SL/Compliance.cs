/*
 * Json.NET model for one compliance record of a subcontract, keyed by company, subcontract,
 * compliance code and sequence. Vendor fields, dates and free text are omitted from the JSON when
 * null, while the value-type fields SLCo, Seq, Limit and KeyID are always written. The remaining
 * strings without NullValueHandling.Ignore appear as explicit nulls when unset. MaxLength
 * attributes give the permitted string lengths.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
{
    public class Compliance
    {
        [JsonProperty("SLCo")]
		public int SLCo { get; set; }
		
        [JsonProperty("SL")]
        [MaxLength(30)]
		public string SL { get; set; }
		
        [JsonProperty("CompCode")]
        [MaxLength(10)]
		public string CompCode { get; set; }
		
        [JsonProperty("Seq")]
		public int Seq { get; set; }
		
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
		public int? VendorGroup { get; set; }
		
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
		public int? Vendor { get; set; }
		
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
		public string Description { get; set; }
		
        [JsonProperty("Verify")]
        [MaxLength(1)]
		public string Verify { get; set; }
		
        /// <summary>
        /// ExpDate and ReceiveDate are nullable, so a record without a date simply lacks that key
        /// in the JSON.
        /// </summary>
        [JsonProperty("ExpDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? ExpDate { get; set; }
		
        [JsonProperty("Complied", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
		public string Complied { get; set; }
		
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }
		
        [JsonProperty("ReceiveDate", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? ReceiveDate { get; set; }
		
        /// <summary>
        /// Limit goes through DecimalConverter like the decimal fields of the other models; as a
        /// non-nullable decimal, it is written as 0 when no limit was set.
        /// </summary>
        [JsonProperty("Limit")]
        [JsonConverter(typeof(DecimalConverter))]
		public decimal Limit { get; set; }
		
        [JsonProperty("PurgeYN")]
        [MaxLength(1)]
		public string PurgeYN { get; set; }
		
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? UniqueAttchID { get; set; }
		
        [JsonProperty("KeyID")]
		public long KeyID { get; set; }
		
        [JsonProperty("APRef", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
		public string APRef { get; set; }
		
    }
}
