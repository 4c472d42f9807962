/*
 * Marks a succeeded entry, carrying only its inherited invoice key.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.add
{
    public class EntrySuccess : InvoiceKey
    {
    }
}
