/*
 * Hosts a cache writer service that registers one data reader per object pointer under vista/sm/2,
 * and defines the settings that turn each upload on. The constructor stores the change detector
 * provider and then calls Register, which reads CacheWriterConfig to build a config object for
 * every reader. GetChangeDetector later hands out a detector for each pointer from that provider.
 * Two readers, work orders and work order work completeds, receive a WorkOrderNumberFilterConfig
 * that also carries the shared minimum work order number.
 */
#region

using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

#endregion

namespace Velrilin.Attachments.Vista.sm.v2
{
    /// <summary>
    /// The ServiceRunner attribute names the service with ServiceRunnerName and binds
    /// CacheWriterConfig and ViewpointSystemConfig as its configuration types.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        #region Constructors

        /// <summary>
        /// The change detector provider is not passed to the base constructor. It is kept in a
        /// field and read only by GetChangeDetector. Register runs after the base constructor, so
        /// Config is read from whatever the base has set by then.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext
                                , IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider
                                , System.Net.Http.IHttpClientFactory httpClientFactory
                                , GnetLogger.ILogger logger
                                , CancellationToken cancellationToken)
        : base(jobContext
                                , httpClientFactory
                                , logger
                                , cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            this.Register();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers twelve readers, each with a pointer string and a config whose UploadObject
        /// comes from the matching Enable flag. A null section, or a null ApiConfig, falls back to
        /// false through the null-conditional chain.
        /// </summary>
        private void Register()
        {
            var sAgreements = "vista/sm/2/agreements";
            RegisterDataReader<agreements.AgreementsDataReader>(
                sAgreements,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.agreements?.Enable ?? false
                });

            //SMWorkOrderQuote
            var sWorkOrderQuoteDataPointer = "vista/sm/2/work_order_quotes";
            RegisterDataReader<work_order_quotes.DataReader>(sWorkOrderQuoteDataPointer,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.work_order_quotes?.Enable ?? false
                });

            var sWorkOrders = "vista/sm/2/work_orders";
            // Uses WorkOrderNumberFilterConfig instead of the plain config so the reader also
            // receives MinimumWorkOrderNumber. When work_order_filter or its value is absent, the
            // minimum is null. With a value of 5000, both this reader and the work completeds
            // reader receive 5000.
            RegisterDataReader<work_orders.DataReader>(
                sWorkOrders,
                new WorkOrderNumberFilterConfig
                {
                    UploadObject = Config?.ApiConfig?.work_orders?.Enable ?? false,
                    MinimumWorkOrderNumber = Config?.ApiConfig?.work_order_filter?.MinimumWorkOrderNumber
                });

            //wo_work_completed
            var sWO_WorkCompletedDataPointer = "vista/sm/2/wo_work_completeds";
            // Shares the same minimum as the work orders reader, so one setting applies to both
            // pointers.
            RegisterDataReader<wo_work_completeds.DataReader>(
                sWO_WorkCompletedDataPointer,
                new WorkOrderNumberFilterConfig
                {
                    UploadObject = Config?.ApiConfig?.wo_work_completeds?.Enable ?? false,
                    MinimumWorkOrderNumber = Config?.ApiConfig?.work_order_filter?.MinimumWorkOrderNumber
                });

            //SMCustomers
            var sSMCustomerDataPointer = "vista/sm/2/customers";
            // The customers section and the next four sections have no initializer in Api. Unless
            // configuration supplies them, they are null and these readers get UploadObject false.
            RegisterDataReader<customers.CustomerDataReader>(sSMCustomerDataPointer,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.customers?.Enable ?? false
                });

            //SMServiceCenter
            var sServiceCenters = "vista/sm/2/service_centers";
            RegisterDataReader<service_centers.DataReader>(sServiceCenters,
                        new CacheWriterObjectConfig
                        {
                            UploadObject = Config?.ApiConfig?.service_centers?.Enable ?? false
                        });

            //SMServiceSite
            var sServiceSites = "vista/sm/2/service_sites";
            RegisterDataReader<service_sites.DataReader>(sServiceSites,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.service_sites?.Enable ?? false
                });


            //SMCostType
            var sCostTypes = "vista/sm/2/cost_types";
            RegisterDataReader<cost_types.DataReader>(sCostTypes,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.cost_types?.Enable ?? false
                });


            //SMInvoice
            var sInvoiceHeaders = "vista/sm/2/invoice_headers";
            this.RegisterDataReader<invoice_headers.InvoiceHeadersDataReader>(sInvoiceHeaders,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.invoice_headers?.Enable ?? false
                });


            //SMCall
            var sCallHandlers = "vista/sm/2/call_handlers";
            // Same pointer prefix as the call_handlers add and change actions registered by the
            // action processor. This reader only controls uploading to the cache.
            this.RegisterDataReader<call_handlers.CallHandlersDataReader>(sCallHandlers,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.call_handlers?.Enable ?? false
                });

            //SMAgreementService
            var sAGServices = "vista/sm/2/ag_services";
            this.RegisterDataReader<ag_services.AGServicesDataReader>(sAGServices,
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.ag_services?.Enable ?? false
                });

            var WOTrips = "vista/sm/2/wo_trips";
            RegisterDataReader<wo_trips.WOTripsDataReader>(WOTrips, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.wo_trips?.Enable ?? false
            });
        }

        /// <summary>
        /// Delegates the pointer to the provider given to the constructor and returns its detector.
        /// This class adds no caching or checks of its own.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Assigned once in the constructor, before Register runs, and never replaced.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// Used as the service name in the ServiceRunner attribute on this class.
        /// </summary>
        internal const string ServiceRunnerName = "vista/sm/2 Cache Writer";
        #endregion
    }
    /// <summary>
    /// ApiConfig starts as a new Api, so a missing top-level section still yields an object whose
    /// sections default as described on Api.
    /// </summary>
    public class CacheWriterConfig : PriviNia.Core.ConfigModels.ConfigBase
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("vista/sm/2")]
        public Api ApiConfig { get; set; } = new Api();

        #region Nested type: agreements

        public class agreements
        {
            //SMAgreementExtended
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMAgreementExtended -> vista/sm/2/agreements")]

            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: work_order_quotes

        public class work_order_quotes
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMWorkOrderQuoteExt, SMWorkOrderQuoteScope -> vista/sm/2/work_order_quotes")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: work_orders

        public class work_orders //SMWorkOrders
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMWorkOrders -> vista/sm/2/work_orders")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: wo_work_completeds

        /// <summary>
        /// Enable here only decides whether work completed rows upload at all. Rows that do upload
        /// are still limited by work_order_filter.
        /// </summary>
        public class wo_work_completeds //SMWorkCompleted
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SM Work Order Completed -> vista/sm/2/wo_work_completeds")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: customers

        public class customers
        {
            //SMCustomer, SMCustomerContact
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMCustomer, SMCustomerContact -> vista/sm/2/customers")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: service_centers

        public class service_centers
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMServiceCenter, SMServiceCenterCallType, SMDivision -> vista/sm/2/service_centers")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: service_sites

        public class service_sites
        {
            //SMServiceSite, SMServiceItems, SMServiceSiteContact
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description(
                "SMServiceSite, SMServiceItems, SMServiceSiteContact -> vista/sm/2/service_sites")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: cost_types

        public class cost_types//SMCostTypes
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMCostTypes -> vista/sm/2/cost_types")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: invoice_headers

        public class invoice_headers//SMInvoice
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMInvoice -> vista/sm/2/invoice_headers")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: work_order_filter
        /// <summary>
        /// Not an upload switch: it has no Enable flag and no reader of its own. It supplies
        /// MinimumWorkOrderNumber to the work orders and work completeds readers.
        /// </summary>
        public class work_order_filter
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description(
                "Minimum Work Order Number, cache writes for Work Orders and Work Order Work Completes will be filtered to include only records with a greater Work Order Number than input. Setting and/or changing this value will cause deletion of filtered data from the cache.")]
            public int? MinimumWorkOrderNumber { get; set; }
        }
        #endregion
        #region Nested type: call_handlers

        public class call_handlers // SMCall
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMCall -> vista/sm/2/call_handlers")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: ag_services
        public class ag_services // SMAgreementService
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMAgreementService -> vista/sm/2/ag_services")]
            public bool Enable { get; set; }
        }

        #endregion

        #region Nested type: wo_trip_services        
        /// <summary>
        /// Enable defaults to false, so the wo_trips reader is registered but uploads nothing until
        /// configuration sets the flag.
        /// </summary>
        public class wo_trips
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("SMTrip -> vista/sm/2/wo_trips")]
            public bool Enable { get; set; }
        }

        #endregion
        #region Nested type: Api

        /// <summary>
        /// Eight of the thirteen properties are created by an initializer. The other five,
        /// customers, service_centers, service_sites, cost_types and invoice_headers, have none, so
        /// the fallbacks in Register matter most for those.
        /// </summary>
        public class Api
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Customers")]
            public customers customers { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Service Centers")]
            public service_centers service_centers { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Service Sites")]
            public service_sites service_sites { get; set; }
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Types")]
            public cost_types cost_types { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Invoice Headers")]
            public invoice_headers invoice_headers { get; set; }


            /// <summary>
            /// The initializer keeps this section non-null when Api is built in code, though a
            /// loaded configuration may still replace it.
            /// </summary>
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Agreements")]
            public agreements agreements { get; set; } = new agreements();
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Work Order Quotes")]
            public work_order_quotes work_order_quotes { get; set; } = new work_order_quotes();

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Work Orders")]
            public work_orders work_orders { get; set; } = new work_orders();

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Work Order Work Completed")]
            public wo_work_completeds wo_work_completeds { get; set; } = new wo_work_completeds();

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Work Order Filtering")]
            public work_order_filter work_order_filter { get; set; } = new work_order_filter();

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Call Handlers")]
            public call_handlers call_handlers { get; set; } = new call_handlers();

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Agreement Services")]
            public ag_services ag_services { get; set; } = new ag_services();
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Work Order Trips")]
            public wo_trips wo_trips { get; set; } = new wo_trips();
        }

        #endregion
    }

    /// <summary>
    /// Adds an optional minimum to the standard reader config. Register passes it to the work
    /// orders and work completeds readers, and a null value means no minimum was configured.
    /// </summary>
    public class WorkOrderNumberFilterConfig : CacheWriterObjectConfig
    {
        public int? MinimumWorkOrderNumber { get; set; }
    }
}
