/*
 * One attachment's outcome within a batch action, keyed by its upload file id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class SageBatchActionsAttachment
    {
        /// <summary>
        /// An int, not nullable, so an absent id reads as 0.
        /// </summary>
        [JsonProperty("upload_file_id")]
        public int UploadFileId { get; set; }

        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActionStatus Status { get; set; }

        /// <summary>
        /// Written as an explicit null when there is no error.
        /// </summary>
        [JsonProperty("error_message", NullValueHandling = NullValueHandling.Include)]
        public string ErrorMessage { get; set; }
    }
}
