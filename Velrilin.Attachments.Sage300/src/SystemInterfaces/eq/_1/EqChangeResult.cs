/*
 * Result body returned by change actions, serialized with a lowercase "success" field.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1
{
    public class EqChangeResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
