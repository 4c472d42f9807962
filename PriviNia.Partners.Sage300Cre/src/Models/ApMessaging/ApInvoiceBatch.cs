/*
 * Groups invoices into one batch with its source fields and the raw response text, and implements
 * IMessagingApiResponse. InvoiceList starts as an empty list rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage300Cre.Models.ApMessaging
{
    public class ApInvoiceBatch : Sage300CreBase, IMessagingApiResponse
    {
        public string ApInvoiceBatchId { get; set; }

        public string ApplicationOfOrigin { get; set; }   // Source
        public string Description { get; set; }
        public string BatchSource { get; set; }

        public string ResponseXml { get; set; }

        public List<ApInvoice> InvoiceList { get; set; } = new List<ApInvoice>();
    }
}
