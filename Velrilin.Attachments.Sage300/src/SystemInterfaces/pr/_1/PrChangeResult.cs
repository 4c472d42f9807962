/*
 * Holds a single success flag, read and written as JSON "success".
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1
{
    public class PrChangeResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
