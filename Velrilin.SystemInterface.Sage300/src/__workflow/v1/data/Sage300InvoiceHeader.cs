/*
 * Groups the Sage invoices and their attachments with a total value.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class Sage300InvoiceHeader
    {

        [JsonProperty("total_value")]
        public decimal TotalValue { get; set; }

        /// <summary>
        /// Neither list has an initializer, so both stay null until assigned or read from JSON.
        /// </summary>
        [JsonProperty("invoices")]
        public List<Sage300Invoice> Invoices { get; set; }

        [JsonProperty("attachments")]
        public List<Sage300InvoiceAttachemnt> Attachments { get; set; }
    }
}
