/*
 * Builds the route strings for the AP module from two roots. ApiRoot prefixes the processor and
 * cache-writer names and every ObjectCacheEndpoint, while CacheChangesRoot prefixes the
 * CacheChanges paths. Each nested group pairs a UrlPart with those paths, and groups that accept
 * writes add an Actions class whose members append an action name to ObjectCacheEndpoint. All
 * values are compile-time constant concatenations, so changing UrlPart in a group moves every path
 * derived from it at once.
 */
using System.Security.Policy;
using static Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.PrConstants;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    public static class ApConstants
    {
        public const string ApiRoot = "spectrum/ap/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        /// <summary>
        /// This root lacks the spectrum/ prefix, so the CacheChanges path and the
        /// ObjectCacheEndpoint for the same group differ in their first segment.
        /// </summary>
        public const string CacheChangesRoot = "ap/1/data";

        /// <summary>
        /// Groups are readonly structs or static classes; both only hold constants, so the choice
        /// does not change how values are read, e.g.
        /// ApConstants.UnpostedInvoices.ObjectCacheEndpoint.
        /// </summary>
        public readonly struct UnpostedInvoices
        {
            public const string UrlPart = "unposted_invoices";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/ap/1/unposted_invoices/add_many.
                /// </summary>
                public const string add_many = ObjectCacheEndpoint + "/add_many";
            }
        }

        public readonly struct PostedInvoices
        {
            public const string UrlPart = "posted_invoices";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/ap/1/posted_invoices/set_hold_flag; this action belongs to
                /// the posted group, not the unposted one.
                /// </summary>
                public const string set_hold_flag = ObjectCacheEndpoint + "/set_hold_flag";
            }
        }

        public readonly struct Subcontract
        {
            public const string UrlPart = "subcontract";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string upsert = ObjectCacheEndpoint + "/upsert";
                /// <summary>
                /// Both subcontract actions share the prefix spectrum/ap/1/subcontract, giving
                /// .../upsert and .../upsert_phase.
                /// </summary>
                public const string upsert_phase = ObjectCacheEndpoint + "/upsert_phase";
            }
        }

        /// <summary>
        /// From here to the end of the class, no group has an Actions class, and some, like this
        /// one, define only ObjectCacheEndpoint.
        /// </summary>
        public readonly struct ApprovalInvoices
        {
            public const string UrlPart = "approval_invoices";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public readonly struct EPaymentsReturn
        {
            /// <summary>
            /// The URL segment is epay_return, so the endpoint is spectrum/ap/1/epay_return.
            /// </summary>
            public const string UrlPart = "epay_return";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public readonly struct PaidInvoices
        {
            public const string UrlPart = "paid_invoices";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public static class Payments
        {
            public const string UrlPart = "payments";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public readonly struct RejectedInvoices
        {
            public const string UrlPart = "rejected_invoices";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public static class ScChangeOrders
        {
            public const string UrlPart = "sc_change_orders";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// The three subcontract-detail groups carry both paths, e.g.
            /// ap/1/data/sc_change_orders for cache changes.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class ScDetails
        {
            public const string UrlPart = "sc_details";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class ScHeaders
        {
            public const string UrlPart = "sc_headers";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public readonly struct UseTaxes
        {
            public const string UrlPart = "use_taxes";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public readonly struct VendorContacts
        {
            public const string UrlPart = "vendor_contacts";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }

        public readonly struct Vendors
        {
            public const string UrlPart = "vendors";
            /// <summary>
            /// Resolves to spectrum/ap/1/vendors.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
        }
    }
}
