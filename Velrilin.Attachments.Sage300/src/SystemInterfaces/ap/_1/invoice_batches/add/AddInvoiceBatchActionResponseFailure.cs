/*
 * Holds the failure result of adding an invoice batch: the batch identifier plus a list of message
 * and code errors, read from JSON through Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.@add
{
    public class InvoiceBatchActionResponseFailure
    {
        [JsonProperty("Batch")] public string Batch { get; set; }
        /// <summary>
        /// The list is preset to empty, so a response without an "Errors" key leaves it empty
        /// instead of null.
        /// </summary>
        [JsonProperty("Errors")] public List<InvoiceBatchActionResponseFailureError> Errors { get; set; } = new List<InvoiceBatchActionResponseFailureError>();
    }

    public class InvoiceBatchActionResponseFailureError
    {
        [JsonProperty("Message")]
        public string Message { get; set; }
        [JsonProperty("Code")]
        public string Code { get; set; }
    }
}
