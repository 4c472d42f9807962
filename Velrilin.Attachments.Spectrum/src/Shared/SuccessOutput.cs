/*
 * Success payload with four counters, added, changed, removed and unchanged, serialized under
 * those lowercase names next to the inherited errors list.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class SuccessOutput : Output
    {
        [JsonProperty(PropertyName = "added")]
        public int added { get; set; }

        [JsonProperty(PropertyName = "changed")]
        public int changed { get; set; }

        [JsonProperty(PropertyName = "removed")]
        public int removed { get; set; }

        [JsonProperty(PropertyName = "unchanged")]
        public int unchanged { get; set; }
    }
}
