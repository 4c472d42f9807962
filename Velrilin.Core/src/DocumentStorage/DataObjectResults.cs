/*
 * Defines one page of results as serialized by Newtonsoft.Json, with lowercase JSON names for
 * limit, offset, data, next and continuationToken. The non-generic class fixes the items to
 * IntegrationData, and the generic class lets the caller pick the item type. Both carry the same
 * five fields, so their JSON shapes differ only in the items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Core.DocumentStorage
{
    [JsonObject]
    public class DataObjectResults
    {
        [JsonProperty("limit")] 
        public int Limit { get; set; }
        [JsonProperty("offset")]
        public int Offset { get; set; }
        [JsonProperty("data")]
        public List<IntegrationData> Data { get; set; }
        [JsonProperty("next")]
        public string Next { get; set; }
        [JsonProperty("continuationToken")]
        public string ContinuationToken { get; set; }
    }

    [JsonObject]
    public class DataObjectResults<T>
    {
        [JsonProperty("limit")]
        public int Limit { get; set; }
        [JsonProperty("offset")]
        public int Offset { get; set; }
        [JsonProperty("data")]
        public List<T> Data { get; set; }
        [JsonProperty("next")]
        public string Next { get; set; }
        [JsonProperty("continuationToken")]
        public string ContinuationToken { get; set; }
    }
}
