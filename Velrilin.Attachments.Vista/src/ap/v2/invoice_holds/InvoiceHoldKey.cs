/*
 * Holds six key values for an invoice hold; it does not override Equals, so equal-valued instances
 * still compare unequal.
 */
using System;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds
{
    internal class InvoiceHoldKey
    {
        public int APCo { get; set; }
        public DateTime Mth { get; set; }
        public int APTrans { get; set; }
        public int APLine { get; set; }
        public int APSeq { get; set; }
        public string HoldCode { get; set; }
    }
}
