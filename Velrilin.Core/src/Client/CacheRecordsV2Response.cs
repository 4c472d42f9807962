/*
 * The JSON shape of one streamed page of cache records.
 */
using Newtonsoft.Json;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;

namespace Velrilin.Core.Client
{
    public class CacheRecordsV2Response<T>
    {
        [JsonProperty("_rid")]
        public string Rid { get; set; }
        /// <summary>
        /// It has no JsonProperty attribute, so it maps to the JSON name "ContinuationToken".
        /// </summary>
        public string ContinuationToken { get; set; }

        [JsonProperty("Documents")]
        public IEnumerable<CacheRecord<T>> Documents { get; set; }

        [JsonProperty("_count")]
        public int Count { get; set; }
    }
}
