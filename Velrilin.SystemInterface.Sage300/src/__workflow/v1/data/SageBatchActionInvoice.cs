/*
 * One invoice's outcome within a batch action, identified by invoice number and vendor number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class SageBatchActionInvoice
    {
        /// <summary>
        /// The pair of invoice number and vendor number identifies the invoice here; the internal
        /// numeric invoice id is not used.
        /// </summary>
        [JsonProperty("invoice_number")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("vendor_number")]
        public string VendorNumber { get; set; }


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
