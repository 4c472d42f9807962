/*
 * Carries the release request fields, with Mth kept as a string. The JSON key
 * __RemoveHoldCodeFromInvoice sets the flag, which stays false when absent.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds.release_invoice
{
    class ReleaseInvoiceInput
    {
        public int APCo { get; set; }
        public string Mth { get; set; }
        public int APTrans { get; set; }
        public string HoldCode { get; set; }

        [JsonProperty("__RemoveHoldCodeFromInvoice")]
        public bool RemoveHoldCodeFromInvoice { get; set; }
    }
}
