/*
 * Describes one cache write as JSON: an operation, a key and an arbitrary JSON object as the
 * payload.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.SystemInterface.Sage300
{
    public class CacheChange
    {
        public enum Operations
        {
            insert,
            update,
            upsert
        }

        /// <summary>
        /// Held as a plain string rather than as the Operations enum, so whatever text the JSON
        /// holds is passed through unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "operation")]
        public string Operation { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// A JObject accepts any JSON object shape, so the payload's structure is not checked here.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public JObject Data { get; set; }
    }
}
