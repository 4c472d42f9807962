/*
 * Holds an invoice's description, invoice date and total as typed properties.
 */
using System;

namespace Velrilin.Attachments.Vista.ap.v2.invoices._Model
{
    internal class Invoice
    {
        public string? Description { get; set; }
        public DateTime InvDate { get; set; }
        public decimal InvTotal { get; set; }
    }
}
