/*
 * Accounts-payable path and name constants built by string concatenation. Each resource nests an
 * ObjectCacheEndpoint under ApiRoot and a CacheChanges path under CacheChangesRoot, and some also
 * have action paths. Every value is const, so the concatenations are folded at compile time.
 * Callers in other assemblies keep the old text until they are rebuilt.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1
{
    public static class ApConstants
    {
        public const string ApiRoot = "sage300/ap/1";
        
        public const string CacheWriterName = "sage300/ap/1 Cache Writer";

        public const string ActionProcessorName = "sage300/ap/1 Action Processor";

        /// <summary>
        /// Unlike ApiRoot, this root has no sage300 prefix, so cache-change paths read
        /// ap/1/data/... rather than sage300/ap/1/....
        /// </summary>
        public const string CacheChangesRoot = "ap/1/data";

        /// <summary>
        /// Vendors resolves to sage300/ap/1/vendors for the object cache and to ap/1/data/vendors
        /// for cache changes.
        /// </summary>
        public static class Vendors
        {
            public const string UrlPart = "vendors";
            public const string ObjectCacheEndpoint = ApConstants.ApiRoot + "/" + Vendors.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Vendors.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Action paths repeat ApiRoot and UrlPart instead of reusing ObjectCacheEndpoint;
                /// the result is the same, sage300/ap/1/vendors/change.
                /// </summary>
                public const string change = ApConstants.ApiRoot + "/" + Vendors.UrlPart + "/change";
                public const string qry_posted_inv_ttls = ApConstants.ApiRoot + "/" + Vendors.UrlPart + "/qry_posted_inv_ttls";
            }
        }

        public static class VendorMiscCompliance
        {
            public const string UrlPart = "vendor_misc_compl";
            /// <summary>
            /// Resolves to sage300/ap/1/vendor_misc_compl; its single change action appends
            /// /change.
            /// </summary>
            public const string ObjectCacheEndpoint = ApConstants.ApiRoot + "/" + VendorMiscCompliance.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + VendorMiscCompliance.UrlPart;

            public class Actions
            {
                public const string change = ApConstants.ApiRoot + "/" + VendorMiscCompliance.UrlPart + "/change";
            }
        }

        public static class PostedInvoices
        {
            public const string UrlPart = "posted_invoices";
            public const string ObjectCacheEndpoint = ApConstants.ApiRoot + "/" + PostedInvoices.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PostedInvoices.UrlPart;

            public class Actions
            {
                /// <summary>
                /// The field name has no underscore, but the path does:
                /// sage300/ap/1/posted_invoices/refresh_cache.
                /// </summary>
                public const string refreshcache = ApConstants.ApiRoot + "/" + PostedInvoices.UrlPart + "/refresh_cache";
            }
        }

        /// <summary>
        /// Check and InvoicePayments define no Actions class, only the two cache paths, for example
        /// sage300/ap/1/check and ap/1/data/check.
        /// </summary>
        public static class Check
        {
            public const string UrlPart = "check";
            public const string ObjectCacheEndpoint = ApConstants.ApiRoot + "/" + Check.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Check.UrlPart;
        }

        public static class InvoicePayments
        {
            public const string UrlPart = "invoice_payments";
            public const string ObjectCacheEndpoint = ApConstants.ApiRoot + "/" + InvoicePayments.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + InvoicePayments.UrlPart;
        }
    }
}
