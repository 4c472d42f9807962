/*
 * Input for an email that reports an extract's outcome. It holds the extract number, date and
 * total, a link to the failed-invoice file, the recipient list, one summary per successfully
 * posted batch and one row per failed invoice. Keys are snake_case and dates are preformatted
 * strings. The three collections start empty, so they serialize as empty arrays when nothing is
 * added.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.send_results_email {
    public class SendResultsEmailActionInput {

        [JsonProperty( "concur_extract_number" )]
        public string ConcurExtractNumber { get; set; }

        [JsonProperty( "concur_extract_date" )]
        public string ConcurExtractDate { get; set; }

        /// <summary>
        /// Decimal rather than string, so totals are serialized as JSON numbers, unlike the string
        /// amounts in the create-and-post input.
        /// </summary>
        [JsonProperty( "concur_extract_total_amount" )]
        public decimal ConcurExtractTotalAmount { get; set; }

        [JsonProperty( "sage_300_failed_invoice_file_url" )]
        public string Sage300FailedInvoiceFileUrl { get; set; }

        [JsonProperty( "email_distribution_list" )]
        public ICollection<string> EmailDistributionList { get; set; } = new List<string>();

        [JsonProperty( "sage_300_successful_batch_details" )]
        public ICollection<Sage300SuccessfulBatchDetails> Sage300SuccessfulBatchDetails { get; set; } = new List<Sage300SuccessfulBatchDetails>();

        [JsonProperty( "sage_300_failed_invoice_details" )]
        public ICollection<Sage300FailedInvoiceDetail> Sage300FailedInvoiceDetails { get; set; } = new List<Sage300FailedInvoiceDetail>();
    }

    public class Sage300SuccessfulBatchDetails {

        [JsonProperty("ap_invoice_batch_id")]
        public string ApInvoiceBatchId { get; set; }

        [JsonProperty("ap_invoice_batch_date")]
        public string ApInvoiceBatchDate { get; set; }

        [JsonProperty("ap_invoice_batch_total")]
        public decimal ApInvoiceBatchTotal { get; set; }

        [JsonProperty("ap_invoice_batch_count")]
        public int ApInvoiceBatchCount { get; set; }
    }

    public class Sage300FailedInvoiceDetail {

        [JsonProperty("invoice_number")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("vendor_number")]
        public string VendorNumber { get; set; }

        /// <summary>
        /// A decimal keeps exact cents: 125.50 stays 125.50 instead of becoming a binary
        /// floating-point approximation.
        /// </summary>
        [JsonProperty("invoice_total")]
        public decimal InvoiceTotal { get; set; }

        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }
}
