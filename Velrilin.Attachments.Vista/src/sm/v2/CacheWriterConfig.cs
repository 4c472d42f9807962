/*
 * Configuration schema for the vista/sm/2 cache writer. ApiConfig holds one section per data
 * object, each with an Enable flag, plus a shared work-order filter section. CacheWriter reads
 * each Enable into a reader's UploadObject. It also copies the shared MinimumWorkOrderNumber into
 * the WorkOrderNumberFilterConfig given to the work_orders and wo_work_completeds readers.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.sm.v2
{
    public class CacheWriterConfig: ConfigBase
    {
        [Title("vista/sm/2")]
        public Api ApiConfig { get; set; } = new Api();

        public class Api
        {

            [Title("Agreements")]
            public agreements agreements { get; set; } = new agreements();

            [Title("Work Order Quotes")]
            public work_order_quotes work_order_quotes { get; set; } = new work_order_quotes();

            [Title("Work Orders")]
            public work_orders work_orders { get; set; } = new work_orders();

            [Title("Work Order Work Completed")]
            public wo_work_completeds wo_work_completeds { get; set; } = new wo_work_completeds();

            /// <summary>
            /// Unlike agreements, work_order_quotes, work_orders, wo_work_completeds,
            /// work_order_filter and call_handlers, this section and the next four have no
            /// initializer. They stay null until set, and CacheWriter then treats their Enable as
            /// false.
            /// </summary>
            [Title("Customers")]
            public customers customers { get; set; }

            [Title("Service Centers")]
            public service_centers service_centers { get; set; }

            [Title("Service Sites")]
            public service_sites service_sites { get; set; }

            [Title("Cost Types")]
            public cost_types cost_types { get; set; }

            [Title("Invoice Headers")]
            public invoice_headers invoice_headers { get; set; }

            [Title("Work Order Filtering")]
            public work_order_filter work_order_filter { get; set; } 
                = new work_order_filter();

            [Title("Call Handlers")]
            public call_handlers call_handlers { get; set; } = new call_handlers();
        }

        public class agreements
        {
            [Description("SMAgreementExtended -> vista/sm/2/agreements")]
            public bool Enable { get; set; }
        }

        public class work_order_quotes
        {
            [Description("SMWorkOrderQuoteExt, SMWorkOrderQuoteScope -> vista/sm/2/work_order_quotes")]
            public bool Enable { get; set; }
        }

        public class work_orders
        {
            [Description("SMWorkOrders -> vista/sm/2/work_orders")]
            public bool Enable { get; set; }
        }

        public class wo_work_completeds
        {
            [Description("SM Work Order Completed -> vista/sm/2/wo_work_completeds")]
            public bool Enable { get; set; }
        }

        public class customers
        {
            [Description("SMCustomer, SMCustomerContact -> vista/sm/2/customers")]
            public bool Enable { get; set; }
        }
        public class service_centers
        {
            [Description("SMServiceCenter, SMServiceCenterCallType, SMDivision -> vista/sm/2/service_centers")]
            public bool Enable { get; set; }
        }
        public class service_sites
        {
            [Description( "SMServiceSite, SMServiceItems, SMServiceSiteContact -> vista/sm/2/service_sites")]
            public bool Enable { get; set; }
        }
        public class cost_types
        {
            [Description("SMCostTypes -> vista/sm/2/cost_types")]
            public bool Enable { get; set; }
        }
        public class invoice_headers
        {
            [Description("SMInvoice -> vista/sm/2/invoice_headers")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Why not put this on each cache writer config? We need one place to change the min number
        /// that will impact all the filtered services (work order, work order work completed)
        /// </summary>
        public class work_order_filter
        {
            /// <summary>
            /// Per this description, only records whose work order number is greater than the value
            /// are kept: with 5000, number 5001 is kept and 5000 is dropped. Null leaves the filter
            /// unset.
            /// </summary>
            [Description("Minimum Work Order Number, cache writes for Work Orders and Work Order Work Completes will be filtered to include only records " +
                         "with a greater Work Order Number than input. Setting and/or changing this value will cause deletion of filtered data from the cache.")]
            public int? MinimumWorkOrderNumber { get; set; }
        }

        public class call_handlers
        {
            [Description("SMCall -> vista/sm/2/call_handlers")]
            public bool Enable { get; set; }
        }
    }

    /// <summary>
    /// Extends the per-object config with the minimum work order number, so the two filtered
    /// readers receive it along with UploadObject.
    /// </summary>
    public class WorkOrderNumberFilterConfig : CacheWriterObjectConfig
    {
        /// <summary>
        /// Null when work_order_filter has no minimum; CacheWriter copies the value through
        /// unchanged.
        /// </summary>
        public int? MinimumWorkOrderNumber { get; set; }

    }
}
