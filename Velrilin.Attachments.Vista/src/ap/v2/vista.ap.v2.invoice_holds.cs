/*
 * Defines the ap API root, the cache writer and action processor names, the cache-changes root,
 * and the invoice_holds endpoints.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// These root values are declared once for the whole partial Constants class in this
        /// namespace. A second declaration in any other part would not compile.
        /// </summary>
        public const string ApiRoot = "vista/ap/2";

        public const string CacheWriterName = "vista/ap/2 Cache Writer";
        public const string ActionProcessorName = "vista/ap/2 Action Processor";
        public const string CacheChangesRoot = "ap/2/data";

        public class invoice_holds
        {


            public const string ObjectCacheEndpoint = "vista/ap/2/invoice_holds";
            public const string CacheChanges = "ap/2/data/invoice_holds";

            public static class Action
            {

                public const string ReleaseInvoiceEndpoint = "vista/ap/2/invoice_holds/release_invoice";
                public const string hold_invoice = "vista/ap/2/invoice_holds/hold_invoice";


            }
        }
    }
}
