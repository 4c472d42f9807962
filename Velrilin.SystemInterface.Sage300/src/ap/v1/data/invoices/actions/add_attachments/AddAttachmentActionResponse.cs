/*
 * Results of adding an attachment to an invoice. Success echoes the invoice and vendor and reports
 * the saved path and whether a collision was found, while failure carries a single error string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments {
    public class AddAttachmentActionSuccessResponse {
        [JsonProperty( "Invoice" )]
        public string Invoice { get; set; }

        [JsonProperty( "Vendor" )]
        public string Vendor { get; set; }

        [JsonProperty( "SavedToFilePath" )]
        public string SavedToFilePath { get; set; }

        [JsonProperty( "FoundCollision" )]
        public bool FoundCollision { get; set; }
    }

    public class AddAttachmentActionFailureResponse {
        [JsonProperty( "Error" )]
        public string Error { get; set; }
    }
}
