/*
 * Pairs an invoice key with the error response returned for that one entry.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.add
{
    public class EntryError : InvoiceKey
    {
        #region Properties

        public ActionErrorResponseV1 ActionError { get; set; }

        #endregion Properties
    }
}
