/*
 * Adds a failure code and a user-defined code to the inherited error list, serialized under
 * snake_case keys.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public class FailureOutput : Output
    {
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("user_defined_code")]
        public string user_defined_code { get; set; }
    }
}
