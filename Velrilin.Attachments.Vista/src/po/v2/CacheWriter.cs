/*
 * Runs as a named cache writer service that connects a set of data readers to the change-detection
 * and upload machinery of its base class. The constructor registers one reader per object pointer.
 * Each reader gets a config whose UploadObject comes from the matching Enable flag under
 * Config.ApiConfig, or false when any link in that chain is null. Several readers share the order
 * date and lookback filters set under po_headers. Change detection is handed to an injected
 * provider through GetChangeDetector.
 */
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Threading;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.po.v2.co_batch_entries;
using Velrilin.Attachments.Vista.po.v2.co_batches;
using Velrilin.Attachments.Vista.po.v2.compliances;
using Velrilin.Attachments.Vista.po.v2.po_distributions;
using Velrilin.Attachments.Vista.po.v2.po_headers;
using Velrilin.Attachments.Vista.po.v2.po_lines;
using Velrilin.Attachments.Vista.po.v2.pending_po_headers;
using Velrilin.Attachments.Vista.po.v2.pending_po_lines;
using Velrilin.Attachments.Vista.po.v2.po_batches;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries;
using Velrilin.Attachments.Vista.po.v2.purchase_orders;
using Velrilin.Attachments.Vista.po.v2.receipt_batches;
using Velrilin.Attachments.Vista.po.v2.receipt_bat_entries;
using Velrilin.Attachments.Vista.po.v2.receipts;
using Velrilin.Attachments.Vista.po.v2.change_orders;
using Velrilin.Attachments.Vista.po.v2.vendor_materials;
using Velrilin.Attachments.Vista.po.v2.category_discounts;
using Velrilin.Attachments.Vista.po.v2.company_parameters;
using Velrilin.Attachments.Vista.po.v2.shipping_locations;
using Velrilin.Attachments.Vista.shared.data_reader.filters;

namespace Velrilin.Attachments.Vista.po.v2
{
    /// <summary>
    /// Registers the class with the service runner under this name, giving CacheWriterConfig as the
    /// service settings type and ViewpointSystemConfig as the system settings type.
    /// </summary>
    [ServiceRunner("vista/po/2 Cache Writer", typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Holds the same text as the attribute above. The attribute uses its own literal, not this
        /// constant, so editing one leaves the other unchanged.
        /// </summary>
        internal const string ServiceRunnerName = "vista/po/2 Cache Writer";
        /// <summary>
        /// Set once in the constructor and only read in GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// The base constructor runs before this body, so Config is read only after the base class
        /// has finished its own setup.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory,
            logger, cancellationToken)
        {
            // Stored before any reader is registered, so the provider field is set by the time the
            // constructor body ends.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            // Every registration follows the same rule. If Config, ApiConfig or the group is null,
            // the ?. chain yields null and ?? turns it into false, so the object is registered but
            // UploadObject is off.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.category_discounts.DataReader>(
                "vista/po/2/category_discounts",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.category_discounts?.Enable??false
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.pending_po_headers.DataReader>(
                "vista/po/2/pending_po_headers",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pending_po_headers?.Enable??false
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.pending_po_lines.DataReader>(
                "vista/po/2/pending_po_lines",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pending_po_lines?.Enable??false
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.company_parameters.DataReader>(
                "vista/po/2/company_parameters",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.company_parameters?.Enable??false
                });

            // Takes its date filters from po_headers, not from its own group. With no po_headers
            // group, OrderDateFilter becomes an empty string, while LookbackPeriodFilter has no ??
            // default and stays null.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.compliances.DataReader>(
                "vista/po/2/compliances",
                new Velrilin.Attachments.Vista.po.v2.compliances.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.compliances?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    LookbackPeriodFilter = Config?.ApiConfig?.po_headers?.LookBackFilter
                });            
            
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.po_batches.DataReader>(
                "vista/po/2/po_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.po_batches?.Enable??false
                });

            // Uses POBatchEntriesDataReaderConfig, so it takes the same two po_headers filters as
            // compliances, po_distributions, po_headers and po_lines, alongside its own Enable
            // flag.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.po_batch_entries.DataReader>(
                "vista/po/2/po_batch_entries",
                new POBatchEntriesDataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.po_batch_entries?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    LookbackPeriodFilter = Config?.ApiConfig?.po_headers?.LookBackFilter
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.po_distributions.DataReader>(
                "vista/po/2/po_distributions",
                new Velrilin.Attachments.Vista.po.v2.po_distributions.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.po_distributions?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    LookbackPeriodFilter = Config?.ApiConfig?.po_headers?.LookBackFilter
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.po_headers.DataReader>(
                "vista/po/2/po_headers",
                new Velrilin.Attachments.Vista.po.v2.po_headers.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.po_headers?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    LookbackPeriodFilter = Config?.ApiConfig?.po_headers?.LookBackFilter
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.po_lines.DataReader>(
                "vista/po/2/po_lines",
                new Velrilin.Attachments.Vista.po.v2.po_lines.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.po_lines?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    LookbackPeriodFilter = Config?.ApiConfig?.po_headers?.LookBackFilter
                });

            // This is the only reader that reads OrderDateFilter from its own purchase_orders
            // group instead of po_headers. It sets no lookback filter.
            RegisterDataReader<PurchaseOrdersDataReader>(
                "vista/po/2/purchase_orders",
                new PurchaseOrdersDataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.purchase_orders?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.purchase_orders?.OrderDateFilter ?? ""
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.co_batches.DataReader>(
                "vista/po/2/co_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.co_batches?.Enable??false
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.co_batch_entries.DataReader>(
                "vista/po/2/co_batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.co_batch_entries?.Enable??false
                });

            // Combines the po_headers order date filter with BasedOnPoHeaders from its own group,
            // which becomes false when that group is missing. It has no lookback filter.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.change_orders.DataReader>(
                "vista/po/2/change_orders",
                new Velrilin.Attachments.Vista.po.v2.change_orders.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.change_orders?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??"",
                    BasedOnPoHeaders = Config?.ApiConfig?.change_orders?.BasedOnPoHeaders??false
                });

            // Like the other batch and entry readers, this uses the plain CacheWriterObjectConfig,
            // which carries only the UploadObject flag and no date filters.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.receipt_batches.DataReader>(
                "vista/po/2/receipt_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.receipt_batches?.Enable??false
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.receipt_bat_entries.DataReader>(
                "vista/po/2/receipt_bat_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.receipt_bat_entries?.Enable??false
                });

            // Receives the po_headers order date filter but no lookback filter. With po_headers
            // missing, the filter is an empty string.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.receipts.DataReader>(
                "vista/po/2/receipts",
                new Velrilin.Attachments.Vista.po.v2.receipts.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.receipts?.Enable??false,
                    OrderDateFilter = Config?.ApiConfig?.po_headers?.OrderDateFilter??""
                });

            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.vendor_materials.DataReader>(
                "vista/po/2/vendor_materials",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.vendor_materials?.Enable??false
                });

            // This is the last of nineteen registrations. Its reader type is
            // PoShippingLocationsDataReader rather than a class named DataReader, but its flag
            // still comes from the shipping_locations group.
            RegisterDataReader<Velrilin.Attachments.Vista.po.v2.shipping_locations.PoShippingLocationsDataReader>(
                "vista/po/2/shipping_locations",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.shipping_locations?.Enable??false
                });

        }

        /// <summary>
        /// Passes the pointer straight to the injected provider and returns its detector. Nothing
        /// is cached here, so each call asks the provider again.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
