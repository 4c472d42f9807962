using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class Sage300Invoice
    {
        /// <summary>
        /// Vendor number in Sage
        /// </summary>
        [JsonProperty("vendor_number")]
        public string VendorNumber { get; set; }

        /// <summary>
        /// Saved in Sage and viewable to humans
        /// </summary>
        [JsonProperty("invoice_number")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Internal Sage unique identifier for the invoice
        /// </summary>
        [JsonProperty("invoice_id")]
        public int InvoiceId { get; set; }

        /// <summary>
        /// Total value of this invoice
        /// </summary>
        [JsonProperty("value")]
        public decimal Value { get; set; }

        /// <summary>
        /// Sage generated id, generated when the action is created;.
        /// </summary>
        [JsonProperty("batch_id", NullValueHandling = NullValueHandling.Include)]
        public string BatchId { get; set; }

        /// <summary>
        /// Status of the invoice in the Sage Interface
        /// </summary>
        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WorkflowItemStatus Status { get; set; }

        /// <summary>
        /// Action Id of the last action taken. this could be saves, deletes or other. for use in tracking issues. 
        /// </summary>
        [JsonProperty("last_action_id")]
        public string LastActionId { get; set; }

        /// <summary>
        /// Last error message found
        /// </summary>
        [JsonProperty("last_error_message")]
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Original concur data payload. maintained in state for re-runs. probably not needed.
        /// </summary>
        [JsonProperty("invoice_details")]
        public List<Sage300InvoiceDetail> InvoiceDetails { get; set; }
    }
}
