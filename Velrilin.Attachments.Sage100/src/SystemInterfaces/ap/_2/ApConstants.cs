/*
 * Holds string routes for sage100 ap version 2: an API root, names for a cache writer and an
 * action processor, and a cache-change root. Nested classes cover invoices, purchase order types,
 * purchase orders, vendor types and vendors. Each pairs an endpoint under sage100/ap/2 with a
 * change path under ap/2/data.
 */
using System;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2
{
    public static class ApConstants
    {
        /// <summary>
        /// Every path below repeats this prefix as a literal, so changing ApiRoot alone leaves them
        /// unchanged.
        /// </summary>
        public const string ApiRoot = "sage100/ap/2";
        public const string CacheWriterName = "sage100/ap/2 Cache Writer";
        public const string ActionProcessorName = "sage100/ap/2 Action Processor";

        public const string CacheChangesRoot = "ap/2/data";

        public static class invoices
        {
            public const string ObjectCacheEndpoint = "sage100/ap/2/invoices";
            public const string CacheChanges = "ap/2/data/invoices";
            public class actions
            {
                /// <summary>
                /// Only invoices define actions. Each action is the invoice endpoint plus a
                /// segment, for example sage100/ap/2/invoices with /add appended.
                /// </summary>
                public const string add_attachment = "sage100/ap/2/invoices/add_attachment";
                public const string add = "sage100/ap/2/invoices/add";
                public const string add_v2 = "sage100/ap/2/invoices/add_v2";
            }
        }

        public static class purchase_order_types
        {
            public const string ObjectCacheEndpoint = "sage100/ap/2/purchase_order_types";
            public const string CacheChanges = "ap/2/data/purchase_order_types";
        }

        public static class purchase_orders
        {
            public const string ObjectCacheEndpoint = "sage100/ap/2/purchase_orders";
            public const string CacheChanges = "ap/2/data/purchase_orders";
        }

        public static class vendor_types
        {
            public const string ObjectCacheEndpoint = "sage100/ap/2/vendor_types";
            public const string CacheChanges = "ap/2/data/vendor_types";
        }

        public static class vendors
        {
            public const string ObjectCacheEndpoint = "sage100/ap/2/vendors";
            public const string CacheChanges = "ap/2/data/vendors";
        }
    }
}
