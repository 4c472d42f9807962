/*
 * Holds the single key identifier sent as "KeyID" in a batch-post request.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers
{
    public class PostBatchRequest
    {
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
