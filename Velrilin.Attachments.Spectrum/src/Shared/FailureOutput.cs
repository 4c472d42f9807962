/*
 * Failure payload that adds a machine-readable code and a caller-supplied code to the inherited
 * error list, serialized under snake_case names.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class FailureOutput : Output
    {
        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }

        [JsonProperty(PropertyName = "user_defined_code")]
        public string user_defined_code { get; set; }
    }
}
