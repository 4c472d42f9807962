/*
 * Records one invoice batch action: its id, status, processing date and the per-invoice results.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class SageInvoiceBatchActionHeader
    {
        [JsonProperty("action_id")]
        public string ActionId { get; set; }

        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActionStatus Status { get; set; }


        /// <summary>
        /// Not nullable, so when the JSON omits it the value stays at DateTime.MinValue.
        /// </summary>
        [JsonProperty("action_processed_date")]
        public DateTime ActionProcessedDate { get; set; }

        /// <summary>
        /// Starts empty, so a freshly constructed header has a non-null list ready to add results
        /// to.
        /// </summary>
        [JsonProperty("invoices")]
        public List<SageBatchActionInvoice> Invoices { get; set; } = new List<SageBatchActionInvoice>();
    }
}
