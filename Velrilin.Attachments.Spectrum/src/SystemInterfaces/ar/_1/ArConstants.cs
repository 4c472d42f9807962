/*
 * Holds the string keys for version 1 of the AR interface: names for the cache writers and action
 * processors, and for each resource its URL part, object cache endpoint, optional cache-changes
 * path and action endpoints. All values are literals written by hand to one pattern.
 * ObjectCacheEndpoint is ApiRoot plus "/" plus UrlPart, CacheChanges is CacheChangesRoot plus "/"
 * plus UrlPart, and an action is ObjectCacheEndpoint plus "/" plus the verb. Because nothing is
 * computed, changing ApiRoot or a UrlPart changes no other constant, and each dependent string
 * must be edited to match.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    /// <summary>
    /// Every value in this class is a compile-time constant, so code that uses one holds its own
    /// copy of the string.
    /// </summary>
    public class ArConstants
    {
        /// <summary>
        /// Prefix of every ObjectCacheEndpoint and action key below, and of the four writer and
        /// processor names.
        /// </summary>
        public const string ApiRoot = "spectrum/ar/1";
        public const string CacheWriterName = "spectrum/ar/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/ar/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/ar/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/ar/1 Action Processor - Connector App";
        /// <summary>
        /// Prefix of every CacheChanges path; it is ApiRoot without the leading "spectrum/".
        /// </summary>
        public const string CacheChangesRoot = "ar/1/data";
        /// <summary>
        /// Table and column names for change request headers; the same table heads the
        /// ChangeRequestConfig description.
        /// </summary>
        public const string CHANGEREQUEST_TABLE = "CR_CHNG_REQ_HDR_MC";
        public const string CHANGEREQUEST_COLUMN_CHANGEREQUESTNUMBER = "Change_Request_Number";
        public const string CHANGEREQUEST_COLUMN_JOBNUMBER = "Job_Number";

        /// <summary>
        /// Worked example of the pattern: UrlPart "customers" gives ObjectCacheEndpoint
        /// "spectrum/ar/1/" plus "customers", CacheChanges "ar/1/data/" plus "customers", and the
        /// add action that endpoint plus "/add".
        /// </summary>
        public static class Customers
        {
            public const string UrlPart = "customers";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/customers";
            public const string CacheChanges = "ar/1/data/customers";

            /// <summary>
            /// Actions holds full action keys, not bare verbs; each value already includes the
            /// resource's endpoint.
            /// </summary>
            public class Actions
            {
                public const string add = "spectrum/ar/1/customers/add";
            }
        }

        /// <summary>
        /// The fixed-price and unit-price contract resources differ only in UrlPart, and both
        /// expose a bulk add_many action.
        /// </summary>
        public static class ContractFixedPrice
        {
            public const string UrlPart = "contract_fixed_price";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/contract_fixed_price";
            public const string CacheChanges = "ar/1/data/contract_fixed_price";

            public class Actions
            {
                public const string add_many = "spectrum/ar/1/contract_fixed_price/add_many";
            }
        }

        public static class ContractUnitPrice
        {
            public const string UrlPart = "contract_unit_price";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/contract_unit_price";
            public const string CacheChanges = "ar/1/data/contract_unit_price";

            public class Actions
            {
                public const string add_many = "spectrum/ar/1/contract_unit_price/add_many";
            }
        }

        /// <summary>
        /// Invoices offer a bulk upsert_many action rather than add.
        /// </summary>
        public static class Invoices
        {
            public const string UrlPart = "invoices";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/invoices";
            public const string CacheChanges = "ar/1/data/invoices";

            public class Actions
            {
                public const string upsert_many = "spectrum/ar/1/invoices/upsert_many";
            }
        }

        public static class UnpostedCashReceipts
        {
            public const string UrlPart = "unposted_receipts";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/unposted_receipts";
            /// <summary>
            /// This path follows the pattern of the other resources: it starts with "ar/1/data/"
            /// and ends with UrlPart.
            /// </summary>
            public const string CacheChanges = "ar/1/data/unposted_receipts";

            public class Actions
            {
                public const string add = "spectrum/ar/1/unposted_receipts/add";
            }
        }

        /// <summary>
        /// ChangeRequests, CustomerBillTo and ChangeOrder each have a single upsert action and no
        /// CacheChanges path.
        /// </summary>
        public static class ChangeRequests
        {
            public const string UrlPart = "change_requests";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/change_requests";

            public class Actions
            {
                public const string upsert = "spectrum/ar/1/change_requests/upsert";
            }
        }

        public static class CustomerBillTo
        {
            public const string UrlPart = "customer_bill_to";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/customer_bill_to";

            public class Actions
            {
                public const string upsert = "spectrum/ar/1/customer_bill_to/upsert";
            }
        }

        public static class ChangeOrder
        {
            public const string UrlPart = "change_order";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/change_order";
            /// <summary>
            /// Header table name kept with the ChangeOrder keys; it is the first table listed in
            /// the ChangeOrdersConfig description.
            /// </summary>
            public const string TableName = "CR_CHANGE_ORDER_HEADER_MC";

            public static class Actions
            {
                public const string upsert = "spectrum/ar/1/change_order/upsert";
            }
        }

        /// <summary>
        /// The remaining resources have no Actions class, and of them only Contracts and SalesTaxes
        /// define a CacheChanges path.
        /// </summary>
        public static class Contracts
        {
            public const string UrlPart = "contracts";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/contracts";
            public const string CacheChanges = "ar/1/data/contracts";
        }

        public static class CustomerContacts
        {
            public const string UrlPart = "customer_contacts";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/customer_contacts";
        }

        public static class PostedPayHistory
        {
            public const string UrlPart = "posted_pay_history";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/posted_pay_history";
        }

        public static class SalesTaxes
        {
            public const string UrlPart = "sales_taxes";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/sales_taxes";
            public const string CacheChanges = "ar/1/data/sales_taxes";
        }

        public static class Terms
        {
            public const string UrlPart = "terms";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/terms";
        }

        public static class UnitOfMeasures
        {
            public const string UrlPart = "unit_of_measures";
            public const string ObjectCacheEndpoint = "spectrum/ar/1/unit_of_measures";
        }
    }
}
