/*
 * Carries the result of a successful add-attachment action: the commitment, the path where the
 * file was saved, and whether a name collision was found.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.add_attachment
{
    /// <summary>
    /// Output of a successful Add Attachment action.
    /// </summary>
    public class CommitmentAddAttachSuccessOutput
    {
        [JsonProperty("Commitment")]
        public string Commitment { get; set; }

        [JsonProperty("SavedToFilePath")]
        public string SavedToFilePath { get; set; }

        [JsonProperty("FoundCollision")]
        public bool FoundCollision { get; set; }
    }
}
