/*
 * Defines small typed shapes for an invoice header and its line, each holding only a few amount,
 * date or description fields.
 */
using System;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.ap.v2.invoices._Model
{
    internal class InvoiceLine
    {
        public decimal GrossAmt { get; set; }
    }

    internal class Invoice
    {
        public string Description { get; set; }

        public DateTime InvDate { get; set; }

        public decimal InvTotal { get; set; }
    }
}
