/*
 * Registers the vista/sm/2 data readers with the base cache-writer service and supplies the change
 * detector used for each data object. The constructor stores the change-detector provider and then
 * calls Register, which registers ten readers. Each reader goes under its data object path with an
 * UploadObject flag taken from CacheWriterConfig. The work_orders and wo_work_completeds readers
 * get a WorkOrderNumberFilterConfig, which also carries the shared MinimumWorkOrderNumber.
 * GetChangeDetector forwards each data object path to the injected provider.
 */
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sm.v2.agreements;
using Velrilin.Attachments.Vista.sm.v2.call_handlers;
using Velrilin.Attachments.Vista.sm.v2.customers;
using Velrilin.Attachments.Vista.sm.v2.invoice_headers;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Vista.sm.v2
{
    [ServiceRunner(
        ServiceRunnerName,
        typeof(CacheWriterConfig),
        typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        internal const string ServiceRunnerName = "vista/sm/2 Cache Writer";

        /// <summary>
        /// Assigned once in the constructor and used only by GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            Register();
        }

        /// <summary>
        /// Every flag goes through ?. and ?? default, so a missing ApiConfig or section gives
        /// UploadObject false instead of throwing. The customers, service_centers, service_sites,
        /// cost_types and invoice_headers sections have no initializer in CacheWriterConfig, so
        /// they hit this path whenever they are absent.
        /// </summary>
        void Register()
        {
            RegisterDataReader
                <AgreementsDataReader>(
                    "vista/sm/2/agreements",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.agreements?.Enable ?? default
                    }
                );

            RegisterDataReader
                <work_order_quotes.DataReader>(
                    "vista/sm/2/work_order_quotes",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.work_order_quotes?.Enable ?? default
                    }
                );

            // MinimumWorkOrderNumber is passed as the nullable value itself, so an unset filter
            // stays null rather than becoming zero. For example, a work_order_filter of 5000 gives
            // both this reader and the wo_work_completeds reader a minimum of 5000.
            RegisterDataReader
                <work_orders.DataReader>(
                    "vista/sm/2/work_orders",
                    new WorkOrderNumberFilterConfig()
                    {
                        UploadObject = Config?.ApiConfig?.work_orders?.Enable ?? default,
                        MinimumWorkOrderNumber = Config?.ApiConfig?.work_order_filter?.MinimumWorkOrderNumber
                    });

            // Reads the same work_order_filter value as work_orders, so changing that one setting
            // changes the filter for both readers.
            RegisterDataReader
                <wo_work_completeds.DataReader>(
                    "vista/sm/2/wo_work_completeds",
                    new WorkOrderNumberFilterConfig()
                    {
                        UploadObject = Config?.ApiConfig?.wo_work_completeds?.Enable ?? default,
                        MinimumWorkOrderNumber = Config?.ApiConfig?.work_order_filter?.MinimumWorkOrderNumber
                    });

            RegisterDataReader
                <CustomerDataReader>(
                    "vista/sm/2/customers",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.customers?.Enable ?? default
                    }
                );

            RegisterDataReader
                <service_centers.DataReader>(
                    "vista/sm/2/service_centers",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.service_centers?.Enable ?? default
                    }
                    );

            RegisterDataReader
                <service_sites.DataReader>(
                    "vista/sm/2/service_sites",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.service_sites?.Enable ?? default
                    }
                    );

            RegisterDataReader
                <cost_types.DataReader>(
                    "vista/sm/2/cost_types",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.cost_types?.Enable ?? default
                    }
                    );

            // The invoice_headers and call_handlers readers are registered by type name from their
            // own namespaces, imported at the top, unlike the namespace-qualified DataReader
            // registrations above.
            RegisterDataReader
                <InvoiceHeadersDataReader>(
                    "vista/sm/2/invoice_headers",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.invoice_headers?.Enable ?? default
                    }
                    );

            RegisterDataReader
                <CallHandlersDataReader>(
                    "vista/sm/2/call_handlers",
                    new CacheWriterObjectConfig()
                    {
                        UploadObject = Config?.ApiConfig?.call_handlers?.Enable ?? default
                    }
                    );
        }

        /// <summary>
        /// The data object path is passed unchanged to the provider; which detector is returned,
        /// and what happens for an unknown path, depends on the provider.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) =>
            _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);

    }
}
