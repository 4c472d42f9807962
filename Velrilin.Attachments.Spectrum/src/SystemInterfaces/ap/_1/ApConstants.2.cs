/*
 * Route strings for the AP area. In each nested type, UrlPart is the segment, ObjectCacheEndpoint
 * is ApiRoot plus "/" plus UrlPart, CacheChanges is CacheChangesRoot plus "/" plus UrlPart, and
 * each Actions constant appends an action name to ObjectCacheEndpoint. All values are written as
 * literals rather than built from one another, so changing a root or a segment means editing every
 * string that repeats it.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1 {
    public static class ApConstants {
        public const string ApiRoot = "spectrum/ap/1";
        /// <summary>
        /// The writer and processor names prefix ApiRoot with a role, and the Connector App
        /// variants add a suffix, giving four distinct names for the same root.
        /// </summary>
        public const string CacheWriterName = "spectrum/ap/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/ap/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/ap/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/ap/1 Action Processor - Connector App";
        public const string CacheChangesRoot = "ap/1/data";

        /// <summary>
        /// Declared as a readonly struct holding only constants; unlike the static classes below,
        /// it can still be instantiated, though an instance carries no data.
        /// </summary>
        public readonly struct UnpostedInvoices {
            public const string UrlPart = "unposted_invoices";

            /// <summary>
            /// Example: ApiRoot "spectrum/ap/1" plus "/" plus UrlPart "unposted_invoices" gives
            /// this value.
            /// </summary>
            public const string ObjectCacheEndpoint = "spectrum/ap/1/unposted_invoices";

            public const string CacheChanges = "ap/1/data/unposted_invoices";

            public class Actions {
                /// <summary>
                /// Action routes extend ObjectCacheEndpoint by one segment, here add_many.
                /// </summary>
                public const string add_many = "spectrum/ap/1/unposted_invoices/add_many";
            }
        }
        public readonly struct PostedInvoices {
            public const string UrlPart = "posted_invoices";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/posted_invoices";
            public const string CacheChanges = "ap/1/data/posted_invoices";

            public class Actions {
                public const string set_hold_flag = "spectrum/ap/1/posted_invoices/set_hold_flag";
            }
        }
        public readonly struct Subcontract {
            public const string UrlPart = "subcontract";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/subcontract";
            public const string CacheChanges = "ap/1/data/subcontract";

            public class Actions {
                /// <summary>
                /// Subcontract has two actions, upsert for the subcontract and upsert_phase for its
                /// phases, both under the same object-cache path.
                /// </summary>
                public const string upsert = "spectrum/ap/1/subcontract/upsert";
                public const string upsert_phase = "spectrum/ap/1/subcontract/upsert_phase";
            }
        }
        /// <summary>
        /// From here on several groups have no CacheChanges or Actions, so code expecting those
        /// members for every group will not compile against them.
        /// </summary>
        public readonly struct ApprovalInvoices {
            public const string UrlPart = "approval_invoices";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/approval_invoices";
        }
        public readonly struct EPaymentsReturn {
            public const string UrlPart = "epay_return";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/epay_return";
        }
        public readonly struct PaidInvoices {
            public const string UrlPart = "paid_invoices";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/paid_invoices";
        }
        public static class Payments {
            public const string UrlPart = "payments";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/payments";
        }
        public readonly struct RejectedInvoices {
            public const string UrlPart = "rejected_invoices";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/rejected_invoices";
        }
        public static class ScChangeOrders {
            public const string UrlPart = "sc_change_orders";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/sc_change_orders";
            public const string CacheChanges = "ap/1/data/sc_change_orders";
        }
        public static class ScDetails {
            public const string UrlPart = "sc_details";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/sc_details";
            public const string CacheChanges = "ap/1/data/sc_details";
        }
        public static class ScHeaders {
            public const string UrlPart = "sc_headers";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/sc_headers";
            public const string CacheChanges = "ap/1/data/sc_headers";
        }
        public readonly struct UseTaxes {
            public const string UrlPart = "use_taxes";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/use_taxes";
        }
        public readonly struct VendorContacts {
            public const string UrlPart = "vendor_contacts";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/vendor_contacts";
        }
        public readonly struct Vendors {
            public const string UrlPart = "vendors";
            public const string ObjectCacheEndpoint = "spectrum/ap/1/vendors";
        }
    }
}
