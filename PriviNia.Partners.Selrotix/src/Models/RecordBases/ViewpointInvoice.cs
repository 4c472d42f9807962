/*
 * Company-scoped invoice base with an invoice number and an attachment collection that starts
 * empty.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    public abstract class ViewpointInvoice : ViewpointBaseWithCompany
    {
        public string InvoiceNumber { get; set; }
        public virtual ICollection<Attachment> Attachments { get; set; } = new List<Attachment>();
    }
}
