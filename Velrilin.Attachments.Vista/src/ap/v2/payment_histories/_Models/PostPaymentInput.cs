/*
 * Request shape for posting a payment: header fields for the payee, paid date and cash-management
 * reference, plus detail lines, each naming an AP transaction line and the amount to pay on it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ap.v2.payment_histories._Models
{
    internal class PostPaymentInput
    {
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int Vendor { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string AddnlInfo { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Supplier and CMAcct are nullable, so a request can leave them out.
        /// </summary>
        public int? Supplier { get; set; }
        public string Notes { get; set; }
        public DateTime PaidDate { get; set; }
        public int CMCo { get; set; }
        public int? CMAcct { get; set; }
        public string CMRef { get; set; }
        public int CMRefSeq { get; set; }
        public IEnumerable<PostPaymentDetailsInput> Details { get; set; }
        public class PostPaymentDetailsInput
        {
            public DateTime Mth { get; set; }
            public int APTrans { get; set; }
            public string APRef { get; set; }
            public int APLine { get; set; }
            public int APSeq { get; set; }
            /// <summary>
            /// Serialized as "__AmountToPay", so its JSON key is kept apart from the ordinary
            /// detail column names.
            /// </summary>
            [JsonProperty("__AmountToPay")]
            public decimal AmountToPay { get; set; }
            /// <summary>
            /// Free-form object taken from the "__custom_fields" JSON key.
            /// </summary>
            [JsonProperty("__custom_fields")]
            public Object CustomFields { get; set;}
        }
    }
}
