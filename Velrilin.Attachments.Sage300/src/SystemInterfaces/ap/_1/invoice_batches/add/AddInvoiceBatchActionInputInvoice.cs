/*
 * Models one invoice inside an add-invoice-batch request as a Newtonsoft.Json object, with its
 * distribution lines carried in DistributionList. Properties marked NullValueHandling.Ignore are
 * left out of the JSON when null. The rest are always written, so AccountingDate, Amount,
 * InvoiceDate, Invoice, Vendor and DistributionList appear in every serialized invoice. MaxLength
 * attributes only record limits, and nothing in this class checks them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.@add
{
    public class AddInvoiceBatchActionInputInvoice
    {
        /// <summary>
        /// This property is non-nullable, so an unset value is written as DateTime.MinValue rather
        /// than being omitted.
        /// </summary>
        [JsonProperty("AccountingDate")]
        public DateTime AccountingDate { get; set; }
        /// <summary>
        /// Money fields are strings, so the text is sent exactly as set, with no numeric formatting
        /// applied.
        /// </summary>
        [JsonProperty("Amount")]
        public string Amount { get; set; }
        [JsonProperty("Code1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Code1 { get; set; }
        [JsonProperty("Code2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Code2 { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Nullable dates are dropped from the JSON when left unset, unlike AccountingDate and
        /// InvoiceDate.
        /// </summary>
        [JsonProperty("DiscountDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscountDate { get; set; }
        [JsonProperty("DiscountOffered", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }
        [JsonProperty("InvoiceDate")]
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// This property is written under the JSON key "Invoice" despite its C# name.
        /// </summary>
        [JsonProperty("Invoice")]
        [MaxLength(15)]
        public string InvoiceInvoice { get; set; }
        [JsonProperty("MiscDeduction", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }
        [JsonProperty("PaymentDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PaymentDate { get; set; }
        [JsonProperty("ReceivedDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ReceivedDate { get; set; }
        [JsonProperty("SummaryPayeeAddress1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SummaryPayeeAddress1 { get; set; }
        [JsonProperty("SummaryPayeeAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SummaryPayeeAddress2 { get; set; }
        [JsonProperty("SummaryPayeeCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SummaryPayeeCity { get; set; }
        [JsonProperty("SummaryPayeeName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SummaryPayeeName { get; set; }
        [JsonProperty("SummaryPayeeState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string SummaryPayeeState { get; set; }
        [JsonProperty("SummaryPayeeZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SummaryPayeeZip { get; set; }
        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
        /// <summary>
        /// The list starts empty, so an invoice with no lines serializes as an empty array.
        /// Assigning null writes null, because this property has no NullValueHandling.Ignore.
        /// </summary>
        [JsonProperty("DistributionList")]
        public List<AddInvoiceBatchActionInputDistribution> DistributionList { get; set; } =
            new List<AddInvoiceBatchActionInputDistribution>();
    }
}
