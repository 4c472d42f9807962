/*
 * Request to attach a downloaded file to an invoice, giving the download link, a target path and a
 * collision rule.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments {
    public class AddAttachmentsActionInput {
        [JsonProperty( "Invoice" )]
        public string Invoice { get; set; }

        [JsonProperty( "Vendor" )]
        public string Vendor { get; set; }

        [JsonProperty( "FileDownloadLink" )]
        public string FileDownloadLink { get; set; }

        [JsonProperty( "PersistToFilePath" )]
        public string PersistToFilePath { get; set; }

        /// <summary>
        /// Written by name through StringEnumConverter; an unset value is 0, which matches none of
        /// the three members.
        /// </summary>
        [JsonProperty( "CollisionResolution" )]
        [JsonConverter( typeof( StringEnumConverter ) )]
        public CollisionResolution CollisionResolution { get; set; }
    }
}
