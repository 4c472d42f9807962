/*
 * Holds the ms invoices cache endpoint, changes path and table name, with a nested InvoiceDetails
 * class for a second table.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{

    public static partial class Constants
    {

        /// <summary>
        /// Constants for MSInvoiceCacheWriter
        /// </summary>
        public static class invoices
        {
            public const string ObjectCacheEndpoint = "vista/ms/2/invoices";
            public const string CacheChanges = "ms/2/data/invoices";


            // ex: "MSTB";
            public const string TableName = "MSIH";


            /// <summary>
            /// Because it is nested, this is reached as invoices.InvoiceDetails.TableName and does
            /// not clash with the top-level invoice_details class.
            /// </summary>
            public static class InvoiceDetails
            {
                // ex: "MSTB";
                public const string TableName = "MSIL";
            }
        }

    }

}
