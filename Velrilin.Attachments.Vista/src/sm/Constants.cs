/*
 * Route strings, form names and table names for the sm API, nested by resource. The resources are
 * declared as readonly structs rather than static classes, while each inner Action is a static
 * class. The API root text carries version 2 even though the namespace has no version segment. Six
 * resources also name a CacheChanges path under CacheChangesRoot, and routes under Action extend
 * the object cache endpoint by one segment.
 */
namespace Velrilin.Attachments.Vista.sm
{
    #region current_endpoints
    /// <summary>
    /// A struct can still be instantiated or defaulted, but such a value carries nothing. Const
    /// members are reached only through the type name, e.g. Constants.customers.Action.AddEndpoint.
    /// </summary>
    public readonly struct Constants
    {
        public const string ApiRoot = "vista/sm/2";
        public const string ActionProcessorName = "vista/sm/2 Action Processor";
        public const string CacheWriterName = "vista/sm/2 Cache Writer";
        public const string CacheChangesRoot = "sm/2/data";

        /// <summary>
        /// ag_services and invoice_headers name a Table but have no form, no actions and no
        /// CacheChanges path.
        /// </summary>
        public readonly struct ag_services
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/ag_services";
            public const string Table = "SMAgreementService";
        }

        public readonly struct agreements
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/agreements";
            public const string CacheChanges = "sm/2/data/agreements";
            public static class Action
            {
                /// <summary>
                /// Form names live inside Action here, not on the resource struct as in most pm and
                /// pr resources.
                /// </summary>
                public const string Form = "SMAgreement";
                public const string AddEndpoint = "vista/sm/2/agreements/add";
                public const string ChangeEndpoint = "vista/sm/2/agreements/change";
            }
        }

        public readonly struct call_handlers
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/call_handlers";
            public const string CacheChanges = "sm/2/data/call_handlers";
            public static class Action
            {
                public const string Form = "SMCallHandler";
                public const string AddEndpoint = "vista/sm/2/call_handlers/add";
                public const string ChangeEndpoint = "vista/sm/2/call_handlers/change";
            }
        }

        public readonly struct cost_types
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/cost_types";
        }

        public readonly struct customers
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/customers";
            public const string CacheChanges = "sm/2/data/customers";
            public static class Action
            {
                /// <summary>
                /// customers names two forms, MainForm and CustomerContactsForm, beside its add and
                /// change routes.
                /// </summary>
                public const string MainForm = "SMCustomer";
                public const string CustomerContactsForm = "SMCustomerContact";
                public const string AddEndpoint = "vista/sm/2/customers/add";
                public const string ChangeEndpoint = "vista/sm/2/customers/change";
            }
        }

        public readonly struct invoice_headers
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/invoice_headers";
            public const string Table = "SMInvoice";
        }

        public readonly struct service_centers
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/service_centers";
        }

        public readonly struct service_sites
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/service_sites";
        }

        public readonly struct wo_trips
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/wo_trips";
            public const string CacheChanges = "sm/2/data/wo_trips";
        }

        public readonly struct wo_work_completeds
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/wo_work_completeds";
            public const string CacheChanges = "sm/2/data/wo_work_completeds";
            public static class Action
            {
                public const string Form = "SMWorkCompletedMisc";
                /// <summary>
                /// The segment is add_misc rather than add, matching the Misc ending of the form
                /// name above it.
                /// </summary>
                public const string AddEndpoint = "vista/sm/2/wo_work_completeds/add_misc";
            }
        }

        public readonly struct work_order_quotes
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/work_order_quotes";
            public const string CacheChanges = "sm/2/data/work_order_quotes";
            public static class Action
            {
                /// <summary>
                /// The child form's name is the main form's name plus Scope.
                /// </summary>
                public const string MainForm = "SMWorkOrderQuote";
                public const string ChildForm = "SMWorkOrderQuoteScope";
                public const string AddEndpoint = "vista/sm/2/work_order_quotes/add";
                public const string ChangeEndpoint = "vista/sm/2/work_order_quotes/change";
            }
        }

        /// <summary>
        /// work_orders, like cost_types, service_centers and service_sites, declares only an object
        /// cache endpoint.
        /// </summary>
        public readonly struct work_orders
        {
            public const string ObjectCacheEndpoint = "vista/sm/2/work_orders";
        }

    }
    #endregion
}
