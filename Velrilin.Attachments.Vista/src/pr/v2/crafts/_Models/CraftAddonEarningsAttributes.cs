/*
 * Describes one PRCI row by its JSON names, column lengths and decimal handling; DataReader passes
 * this type to GetTrimForStringProps for both PRCI queries.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using System;

namespace Velrilin.Attachments.Vista.pr.v2.crafts._Models
{
    /// <summary>
    /// PRCo and Craft are the keys DataReader matches on and then removes from nested rows. EDLType
    /// decides the list a row lands in: 'E' goes to AddonEarnings and any other value goes to
    /// DednLIabs.
    /// </summary>
    public class CraftAddonEarningsAttributes
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        [JsonProperty("Craft")]
        [MaxLength(10)]
        public string Craft { get; set; }
        /// <summary>
        /// (D)educatin, (L)iability, (E)arning
        /// </summary>
        [JsonProperty("EDLType")]
        [MaxLength(1)]
        public string EDLType { get; set; }
        [JsonProperty("EDLCode")]
        public int EDLCode { get; set; }
        /// <summary>
        /// Addon Rate
        /// </summary>
        [JsonProperty("Factor")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Factor { get; set; }
        /// <summary>
        /// Factor, OldRate and NewRate are non-nullable decimals, each written through
        /// DecimalConverter.
        /// </summary>
        [JsonProperty("OldRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OldRate { get; set; }
        [JsonProperty("NewRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal NewRate { get; set; }
        /// <summary>
        /// NullValueHandling.Include makes Json.NET write a null VendorGroup, Vendor or
        /// UniqueAttchID as an explicit null instead of omitting the key.
        /// </summary>
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Include)]
        public int? VendorGroup { get; set; }
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Include)]
        public int? Vendor { get; set; }
        /// <summary>
        /// sqlvarchar(36)
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }
        /// <summary>
        /// bigint
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
    }
}
