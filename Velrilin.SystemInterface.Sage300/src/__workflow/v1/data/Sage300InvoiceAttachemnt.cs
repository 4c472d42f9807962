using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class Sage300InvoiceAttachemnt
    {
        /// <summary>
        /// Non-nullable here, unlike ExpenseAttachment.UploadFileId, so an unknown id reads as 0.
        /// </summary>
        [JsonProperty("upload_file_id")]
        public int UploadFileId { get; set; }

        [JsonProperty("invoice_number")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// 0 until the invoice id is known.
        /// </summary>
        [JsonProperty("invoice_id")]
        public int InvoiceId { get; set; }

        [JsonProperty("vendor")]
        public string Vendor { get; set; }

        /// <summary>
        /// Stored by enum name; renaming a member breaks saved state.
        /// </summary>
        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WorkflowItemStatus Status { get; set; }

        /// <summary>
        /// Computed at runtime by service from the file path in the input and the rides constructor.
        /// </summary>
        [JsonProperty("file_download_link", NullValueHandling = NullValueHandling.Include)]
        public string FileDownloadLink { get; set; }

        /// <summary>
        /// Input file. this will come from the invoice
        /// </summary>
        [JsonProperty("persist_to_file_path", NullValueHandling = NullValueHandling.Include)]
        public string PersistToFilePath { get; set; }

        /// <summary>
        /// Value from sage when saving a document with the same file name and the same section of the kind of file as already exists.
        /// </summary>
        [JsonProperty("collision_resolution", NullValueHandling = NullValueHandling.Include)]
        public string CollisionResolution { get; set; }

        /// <summary>
        /// Action Id of the last action taken. this could be saves, deletes or other. for use in tracking issues. 
        /// </summary>
        [JsonProperty("last_action_id", NullValueHandling = NullValueHandling.Include)]
        public string LastActionId { get; set; }

        /// <summary>
        /// Last error message found
        /// </summary>
        [JsonProperty("last_error_message", NullValueHandling = NullValueHandling.Include)]
        public string LastErrorMessage { get; set; }
    }
}
