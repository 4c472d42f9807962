/*
 * Plain data record with no behavior: the two identifiers for the receipt and line are kept as
 * text, while the quantity is a decimal and the date is optional.
 */
namespace PriviNia.Partners.SeltaZa.Models.AggregateModels
{
    using System;

    public class PackingList
    {
        public string PoNumber { get; set; }

        public string ReceiptNumber { get; set; }

        public string Sequence { get; set; }

        public decimal QuantityReceived { get; set; }

        public string LineNumber { get; set; }

        /// <summary>
        /// Nullable, so a record can be built or read without a received date.
        /// </summary>
        public DateTime? ReceivedDate { get; set; }

        public string JobNumber { get; set; }

        public string CompanyCode { get; set; }
    }
}
