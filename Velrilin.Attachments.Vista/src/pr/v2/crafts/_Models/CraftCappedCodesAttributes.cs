/*
 * Describes one PRCS row, which DataReader passes to GetTrimForStringProps and nests under its
 * craft as CappedCodes.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using System;

namespace Velrilin.Attachments.Vista.pr.v2.crafts._Models
{
    /// <summary>
    /// Seq orders codes within a craft in the PRCS query, and ELType holds one character next to an
    /// int ELCode.
    /// </summary>
    public class CraftCappedCodesAttributes
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        [JsonProperty("Craft")]
        [MaxLength(10)]
        public string Craft { get; set; }
        [JsonProperty("Seq")]
        public int Seq { get; set; }
        [JsonProperty("ELType")]
        [MaxLength(1)]
        public string ELType { get; set; }
        [JsonProperty("ELCode")]
        public int ELCode { get; set; }
        /// <summary>
        /// A null UniqueAttchID is written as an explicit null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
    }
}
