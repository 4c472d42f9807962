/*
 * Carries one boolean mapped by Newtonsoft to the JSON property "success".
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class JcChangeResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
