/*
 * Defines the PO receiving header row and the CsvHelper map that places its sixteen public fields
 * at indexes 0 through 15. PoReceiving.ToCsvString writes one such row ahead of the detail rows.
 * All fields are strings, with dates and money already formatted by CsvMapper.
 */
using CsvHelper.Configuration;
using System.Collections.Generic;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class PoReceivingHeader
    {
        /// <summary>
        /// This property is not listed in the class map, so it never appears in the written row.
        /// </summary>
        private IEnumerable<PoReceivingDetail> PoReceivingDetails
        {
            get;
            set;
        }

        public string RecordId { get; set; }

        public string PoNumber { get; set; }

        public string BatchCode { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Holds MM/dd/yy text, or null when the model date is null.
        /// </summary>
        public string InvoiceDate { get; set; }

        public string GLDate { get; set; }

        public string TotalAmount { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// Null model discounts arrive here as "0.00" and never empty, because CsvMapper
        /// substitutes zero; SalesTax is handled the same way.
        /// </summary>
        public string CashDiscount { get; set; }

        public string CreditCardAccount { get; set; }

        public string CardNumber { get; set; }

        public string CloseOnReceipt { get; set; }

        public string ErrorCorrection { get; set; }

        public string RoutingCode { get; set; }

        public string ImagePath { get; set; }

        public string SalesTax { get; set; }
    }

    public class PoReceivingHeaderMap : ClassMap<PoReceivingHeader>
    {
        public PoReceivingHeaderMap()
        {
            Map(m => m.RecordId).Index(0);
            Map(m => m.PoNumber).Index(1);
            Map(m => m.BatchCode).Index(2);
            Map(m => m.InvoiceNumber).Index(3);
            Map(m => m.InvoiceDate).Index(4);
            Map(m => m.GLDate).Index(5);
            Map(m => m.TotalAmount).Index(6);
            Map(m => m.Remarks).Index(7);
            Map(m => m.CashDiscount).Index(8);
            Map(m => m.CreditCardAccount).Index(9);
            Map(m => m.CardNumber).Index(10);
            Map(m => m.CloseOnReceipt).Index(11);
            Map(m => m.ErrorCorrection).Index(12);
            Map(m => m.RoutingCode).Index(13);
            Map(m => m.ImagePath).Index(14);
            Map(m => m.SalesTax).Index(15);
        }
    }
}
