/*
 * Json.NET maps Success to a lower-case "success" JSON field.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1;

public class ApChangeResults
{
    [JsonProperty("success")]
    public bool Success { get; set; }
}
