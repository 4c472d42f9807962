/*
 * An Output subtype carrying four integer counts, which Newtonsoft.Json serializes under the
 * lowercase names given in each attribute.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public class SuccessOutput : Output
    {
        [JsonProperty("added")]
        public int added { get; set; }
        [JsonProperty("changed")]
        public int changed { get; set; }
        [JsonProperty("removed")]
        public int removed { get; set; }
        [JsonProperty("unchanged")]
        public int unchanged { get; set; }
    }
}
