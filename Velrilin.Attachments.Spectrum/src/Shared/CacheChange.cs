/*
 * Describes one change to a cached record in JSON form: an operation name, a key, and an optional
 * data object that is left out of the output when null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class CacheChange
    {
        public enum Operations
        {
            insert,
            update,
            upsert,
            delete
        }
        /// <summary>
        /// Operation is a plain string rather than the Operations enum, so its value is not limited
        /// to the four listed names.
        /// </summary>
        [JsonProperty(PropertyName = "operation")]
        public string Operation { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
        public JObject Data { get; set; }
    }
}
