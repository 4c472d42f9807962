/*
 * Route strings for the PO area. Each group holds an ObjectCacheEndpoint under ApiRoot and, except
 * for batches, a CacheChangesEndpoint under "po/1/data". This file names that member
 * CacheChangesEndpoint instead of CacheChanges and declares no CacheChangesRoot.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1 {
    public static class PoConstants {
        public const string ApiRoot = "spectrum/po/1";
        public const string CacheWriterName = "spectrum/po/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/po/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/po/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/po/1 Action Processor - Connector App";
        public static class PurchaseOrderHeaders {
            /// <summary>
            /// UrlPart is private in every group here, so code outside the nested class cannot read
            /// it and must use the full paths.
            /// </summary>
            private const string UrlPart = "po_headers";
            public const string ObjectCacheEndpoint = "spectrum/po/1/po_headers";
            public const string CacheChangesEndpoint = "po/1/data/po_headers";

            public class Actions {
                /// <summary>
                /// PlTwoStep extends the po_headers object-cache path with the pl_two_step segment.
                /// </summary>
                public const string PlTwoStep = "spectrum/po/1/po_headers/pl_two_step";
            }
        }
        public static class PurchaseOrderDescriptions {
            private const string UrlPart = "po_descriptions";
            public const string ObjectCacheEndpoint = "spectrum/po/1/po_descriptions";
            public const string CacheChangesEndpoint = "po/1/data/po_descriptions";
        }
        public static class PurchaseOrderDetails {
            private const string UrlPart = "po_details";
            public const string ObjectCacheEndpoint = "spectrum/po/1/po_details";
            public const string CacheChangesEndpoint = "po/1/data/po_details";
        }
        public static class PurchaseOrderInquiries {
            private const string UrlPart = "po_inquiries";
            public const string ObjectCacheEndpoint = "spectrum/po/1/po_inquiries";
            public const string CacheChangesEndpoint = "po/1/data/po_inquiries";
        }
        /// <summary>
        /// PurchaseOrdersBatch has an object-cache path and an Add action but no cache-changes
        /// path.
        /// </summary>
        public static class PurchaseOrdersBatch {
            private const string UrlPart = "po_batches";
            public const string ObjectCacheEndpoint = "spectrum/po/1/po_batches";

            public static class Actions {
                /// <summary>
                /// This action constant is named Add in PascalCase, unlike the lowercase action
                /// names in the other area files.
                /// </summary>
                public const string Add = "spectrum/po/1/po_batches/add";
            }
        }

    }
}
