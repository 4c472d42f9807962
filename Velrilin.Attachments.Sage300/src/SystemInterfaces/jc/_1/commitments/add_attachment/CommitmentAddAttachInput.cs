using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.add_attachment
{
    /// <summary>
    /// Input parameters for the Add Attachment action.
    /// </summary>
    public class CommitmentAddAttachInput : AddAttachmentInput
    {
        /// <summary>
        /// The key of the commitment that gets the file link.
        /// </summary>
        [JsonProperty("Commitment")]
        public string Commitment { get; set; }
    }
}
