/*
 * Holds one invoice's fields as strings, with dates kept as MMDDYYYY text that nothing here
 * parses. DistributionList starts empty, never null. VendorName is NotMapped, so it is held in
 * memory only and left out of the mapped schema.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage300Cre.Models.ApMessaging
{
    public class ApInvoice : Sage300CreBase
    {
        // https://help-controller.na.sage.com/AC4.30/en-us/webtopic/Content/WS-_Invoice_Elements.htm

        public string Vendor { get; set; }
        public string Description { get; set; }
        public string Amount { get; set; }
        public string InvoiceDate { get; set; }   // MMDDYYYY

        public string ReceivedDate { get; set; }      // MMDDYYYY

        public string AccountingDate { get; set; }    // MMDDYYYY

        public string ResponseXml { get; set; }

        [NotMapped]
        public string VendorName { get; set; }
        public List<ApInvoiceDistribution> DistributionList { get; set; } = new List<ApInvoiceDistribution>();
    }
}
