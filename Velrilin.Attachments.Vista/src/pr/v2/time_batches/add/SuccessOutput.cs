/*
 * Result of adding a time batch. KeyID is a public long field rather than a property, and its
 * JsonProperty attribute still names it.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.add
{
    public class SuccessOutput
    {
        [JsonProperty("Co")]
        public int Co { get; set; }
        
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }
        
        [JsonProperty("KeyID")]
        public long KeyID;
    }
}
