/*
 * Response body that reports success as a JSON "success" field, which defaults to true.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.sm
{
    public class ChangeRemoveSuccess
    {
        [JsonProperty("success")]
        public bool Success { get; set; } = true;
    }
}
