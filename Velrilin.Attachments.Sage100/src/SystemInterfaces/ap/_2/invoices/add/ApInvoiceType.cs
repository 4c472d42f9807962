/*
 * Names two invoice kinds numbered from one, so the default zero matches neither.
 */
namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add
{
    public enum ApInvoiceType
    {
        Contract = 1,
        Memo = 2
    }
}
