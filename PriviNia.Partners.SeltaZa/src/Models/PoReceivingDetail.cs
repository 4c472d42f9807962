using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// One line of a PO receipt, written out after its header in the PO receiving import csv.
    /// </summary>
    public class PoReceivingDetail : SeltaZaBase
    {
        public string PoReceivingHeaderId { get; set; }

        public string RecordId { get; set; }

        public string PoNumber { get; set; }

        public string InvoiceNumber { get; set; }

        public string PoLineNumber { get; set; }

        public string PoItemCode { get; set; }

        public decimal QtyReceived { get; set; }

        public decimal Amount { get; set; }

        public string TaxCode { get; set; }

        public string Image { get; set; }
    }
}
