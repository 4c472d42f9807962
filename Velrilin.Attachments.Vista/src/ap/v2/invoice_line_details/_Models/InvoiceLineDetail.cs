/*
 * Carries nine nullable invoice line detail fields, so any of them can be left unset; the class
 * holds data only and does no checks of its own.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_line_details._Models
{
    internal class InvoiceLineDetail
    {
        public int? PayType { get; set; }
        public DateTime? PaidMth { get; set; }
        public DateTime? ReleaseDate { get; set; }
        public decimal? Amount { get; set; }
        public int? PayCategory { get; set; }
        public decimal? DiscTaken { get; set; }
        public decimal? TotTaxAmount { get; set; }
        public int? NewAPSeq { get; set; }
        public int? APSeq { get; set; }
    }
}
