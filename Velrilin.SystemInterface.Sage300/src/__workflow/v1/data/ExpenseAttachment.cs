/*
 * Links an expense attachment's image id to an optional upload file id.
 */
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class ExpenseAttachment
    {
        /// <summary>
        /// Nullable, and NullValueHandling.Include makes a missing id appear as an explicit null in
        /// the JSON instead of being dropped.
        /// </summary>
        [JsonProperty("upload_file_id", NullValueHandling = NullValueHandling.Include)]
        public int? UploadFileId { get; set; }

        [JsonProperty("concur_image_id")]
        public string ConcurImageId { get; set; }
    }
}
