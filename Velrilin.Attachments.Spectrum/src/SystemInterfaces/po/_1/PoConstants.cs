/*
 * Holds the route strings for the PO module. Unlike the other module classes, it has no
 * CacheChangesRoot; each group writes "po/1/data" itself and names the result
 * CacheChangesEndpoint. UrlPart is private in every group, so outside code can use only the
 * composed paths.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
    public static class PoConstants
    {
        public const string ApiRoot = "spectrum/po/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";

        public static class PurchaseOrderHeaders
        {
            private const string UrlPart = "po_headers";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to po/1/data/po_headers; the data prefix is repeated in each group, so
            /// changing it means editing every group.
            /// </summary>
            public const string CacheChangesEndpoint = "po/1/data" + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/po/1/po_headers/pl_two_step; the refresh actions follow the
                /// same pattern.
                /// </summary>
                public const string PlTwoStep = ObjectCacheEndpoint + "/" + "pl_two_step";
                public const string refresh_cache = ObjectCacheEndpoint + "/" + "refresh_cache";
                public const string refresh_many = ObjectCacheEndpoint + "/" + "refresh_many";
            }
        }

        public static class PurchaseOrderDescriptions
        {
            private const string UrlPart = "po_descriptions";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChangesEndpoint = "po/1/data" + "/" + UrlPart;            
        }

        public static class PurchaseOrderDetails
        {
            private const string UrlPart = "po_details";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to po/1/data/po_details.
            /// </summary>
            public const string CacheChangesEndpoint = "po/1/data" + "/" + UrlPart;
        }

        public static class PurchaseOrderInquiries
        {
            private const string UrlPart = "po_inquiries";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChangesEndpoint = "po/1/data" + "/" + UrlPart;
        }

        /// <summary>
        /// This group has no cache-changes path and a single action, Add, which resolves to
        /// spectrum/po/1/po_batches/add.
        /// </summary>
        public static class PurchaseOrdersBatch
        {
            private const string UrlPart = "po_batches";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;

            public static class Actions
            {
                public const string Add = ObjectCacheEndpoint + "/add";
            }
        }
    }
}
