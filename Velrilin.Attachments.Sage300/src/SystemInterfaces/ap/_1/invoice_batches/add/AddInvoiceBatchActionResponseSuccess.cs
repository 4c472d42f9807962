/*
 * Holds the success result of adding an invoice batch: the batch plus one entry per posted
 * invoice, each with its vendor, a status and its own target/error pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velrilin.SystemInterface.Sage300.ap.v1.data;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.@add
{
    public class AddInvoiceBatchActionResponseSuccess
    {
        [JsonProperty("Batch")] public string Batch { get; set; }
        [JsonProperty("PostedBatchResults")] public List<AddInvoiceBatchInvoice> PostedBatchResults { get; set; } = new List<AddInvoiceBatchInvoice>();
    }

    public class AddInvoiceBatchInvoice
    {
        [JsonProperty("Invoice")]
        public string Invoice { get; set; }
        [JsonProperty("Vendor")]
        public string Vendor { get; set; }
        /// <summary>
        /// Status arrives as the enum member's name, and StringEnumConverter maps it to
        /// Sage300InvoiceStatus and writes it back as that name. A string that names no member
        /// makes deserialization throw.
        /// </summary>
        [JsonProperty("Status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Sage300InvoiceStatus Status { get; set; }
        [JsonProperty("Errors")]
        public List<AddInvoiceBatchInvoiceError> Errors { get; set; } = new List<AddInvoiceBatchInvoiceError>();
    }

    public class AddInvoiceBatchInvoiceError
    {
        [JsonProperty("Target")]
        public string Target { get; set; }
        [JsonProperty("Error")]
        public string Error { get; set; }

    }
}
