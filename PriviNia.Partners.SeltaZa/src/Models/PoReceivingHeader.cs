using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Header of a PO receipt, written out as the header line of the PO receiving import csv; its details point at it through PoReceivingHeaderId.
    /// </summary>
    public class PoReceivingHeader : SeltaZaBase
    {
        public string Id { get; set; }

        public string RecordId { get; set; }

        public string PoNumber { get; set; }

        public string BatchCode { get; set; }

        public string InvoiceNumber { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public DateTime? GLDate { get; set; }

        public decimal TotalAmount { get; set; }

        public string Remarks { get; set; }

        public decimal? CashDiscount { get; set; }

        public string CreditCardAccount { get; set; }

        public string CardNumber { get; set; }

        public string CloseOnReceipt { get; set; }

        public string ErrorCorrection { get; set; }

        public string RoutingCode { get; set; }

        public string ImagePath { get; set; }

        public decimal? SalesTax { get; set; }
    }
}
