/*
 * Input for adding an attachment, bound from JSON by fixed Newtonsoft property names: a download
 * link, a file path to persist to, and a collision-resolution choice.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velrilin.SystemInterface.Sage300.ap.v1.data;

namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    public class AddAttachmentInput
    {
        [JsonProperty("FileDownloadLink")] public string FileDownloadLink { get; set; }
        [JsonProperty("PersistToFilePath")] public string PersistToFilePath { get; set; }
        /// <summary>
        /// StringEnumConverter reads and writes this enum by member name rather than number.
        /// </summary>
        [JsonProperty("CollisionResolution")]
        [JsonConverter(typeof(StringEnumConverter))]
        public CollisionResolution CollisionResolution { get; set; }

        public AddAttachmentInput()
        {
        }
    }
}
