/*
 * Failure output that adds an error code and a user-defined code to Output, under snake_case JSON
 * names.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    public class FailureOutput : Output
    {

        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("user_defined_code")]
        public string user_defined_code { get; set; }
    }

    
}
