/*
 * Pay term results: optional discount and due dates, a discount rate that reads zero when unset,
 * and a message.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class PayTermDates
    {
        public DateTime? discdate { get; set; }
       
        public DateTime? duedate { get; set; }
       
        public decimal discrate { get; set; }
       
        public string msg { get; set; }
    }
}
