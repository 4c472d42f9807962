/*
 * JSON shape of one cached PR time batch header. Attributes fix each JSON name. The MaxLength
 * limits from DataAnnotations take effect only where validation runs. Properties marked
 * NullValueHandling.Ignore are left out of serialized JSON when null, and the rest are always
 * written.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches
{
    public class TimeBatchesCache
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Mth is a full DateTime here, whereas the entry success payload carries it as a string.
        /// </summary>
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

        /// <summary>
        /// A plain int; no range or allowed values are enforced in this class.
        /// </summary>
        [JsonProperty("Status")]
        public int Status { get; set; }

        [JsonProperty("Rstrict")]
        [MaxLength(1)]
        public string Rstrict { get; set; }

        [JsonProperty("Adjust", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Adjust { get; set; }

        [JsonProperty("PRGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PRGroup { get; set; }

        /// <summary>
        /// Nullable here, so a cached header may lack an end date even though add and upsert inputs
        /// are validated to require one.
        /// </summary>
        [JsonProperty("PREndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PREndDate { get; set; }

        [JsonProperty("DatePosted", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DatePosted { get; set; }

        [JsonProperty("DateClosed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateClosed { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// Nullable Guid that is dropped from the JSON when it has no value.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("KeyID")]
        public int KeyID { get; set; }
    }
}
