/*
 * Holds an invoice line's gross amount as a decimal.
 */
namespace Velrilin.Attachments.Vista.ap.v2.invoices._Model
{
    internal class InvoiceLine
    {
        public decimal GrossAmt { get; set; }
    }
}
