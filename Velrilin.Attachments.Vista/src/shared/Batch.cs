/*
 * Holds one batch record as a plain data object whose properties map to fixed JSON keys through
 * Newtonsoft attributes. Members marked NullValueHandling.Ignore are left out of serialized JSON
 * when null, while the other members are written even when null under default serializer settings.
 * The MaxLength annotations only declare limits: nothing in this class truncates or rejects longer
 * strings, so they take effect only where a validator reads them.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.shared
{
    public class Batch
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        [JsonProperty("Source")]
        [MaxLength(10)]
        public string Source { get; set; }

        [JsonProperty("TableName")]
        [MaxLength(20)]
        public string TableName { get; set; }

        [JsonProperty("InUseBy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(128)]
        public string InUseBy { get; set; }

        [JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("CreatedBy")]
        [MaxLength(128)]
        public string CreatedBy { get; set; }

        [JsonProperty("Status")]
        public int Status { get; set; }

        [JsonProperty("Rstrict")]
        [MaxLength(1)]
        public string Rstrict { get; set; }

        [JsonProperty("Adjust", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Adjust { get; set; }

        /// <summary>
        /// The JSON key is PRGroup while the property is PrGroup, so serialized output uses the
        /// attribute's casing rather than the property name's.
        /// </summary>
        [JsonProperty("PRGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PrGroup { get; set; }

        [JsonProperty("PREndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PrEndDate { get; set; }

        [JsonProperty("DatePosted", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DatePosted { get; set; }

        [JsonProperty("DateClosed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateClosed { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// Non-nullable, so a JSON object without KeyID deserializes with KeyId left at 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this and VelrilinBatchId out of the serialized object, so they exist
        /// only in memory.
        /// </summary>
        [JsonIgnore]
        public string CurrentUser { get; set; }

        [JsonIgnore]
        public string VelrilinBatchId { get; set; }
    }
}
