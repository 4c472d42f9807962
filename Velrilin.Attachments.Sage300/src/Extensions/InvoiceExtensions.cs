/*
 * Returns one of two table-name strings from an invoice's HasProcessed flag: the first when false,
 * the second when true.
 */
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class InvoiceExtensions
    {
        public static string GetTableName(this Invoice source)
        {
            if (!source.HasProcessed)
            {
                return "API_NEW__INVOICE";
            }

            return "APM_MASTER__INVOICE";
        }
    }
}
