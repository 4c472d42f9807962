/*
 * Defines the IC cache writer, which reads IC records from Spectrum through data readers and
 * uploads them per data object pointer, comparing records through per-object change detectors. The
 * two concrete classes differ only in their ServiceRunner name. The abstract base's constructor
 * registers five readers, each gated by its own Enable flag. It then builds one change-detector
 * provider whose key resolvers decide which columns identify a record, and GetChangeDetector later
 * hands out detectors from that provider.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_category;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_items;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.job_requisition;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.warehouse;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    [ServiceRunner("spectrum/ic/1 Cache Writer", typeof(IcCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : IcCacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    [ServiceRunner("spectrum/ic/1 Cache Writer - Connector App", typeof(IcCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : IcCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    public abstract class IcCacheWriter : CacheWriterServiceWithDiffySupportV2<IcCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and shared by every pointer; GetChangeDetector relies on
        /// it being set.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected IcCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Flags are read with ?? false, so a missing section leaves that reader registered but
            // with UploadObject false.
            RegisterDataReader<InventoryItemsDataReader>("spectrum/ic/1/inventory_items", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.InventoryItemsConfig?.Enable ?? false
            });
            RegisterDataReader<JobRequisitionDataReader>("spectrum/ic/1/job_requisitions", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.JobRequisitionsConfig?.Enable ?? false
            });
            RegisterDataReader<InventoryTransactionsDataReader>("spectrum/ic/1/inv_transactions", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.InventoryTransactionsConfig?.Enable ?? false
            });
            RegisterDataReader<WarehouseDataReader>("spectrum/ic/1/warehouses", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.WarehousesConfig?.Enable ?? false
            });
            RegisterDataReader<InventoryCategoryDataReader>("spectrum/ic/1/inventory_category", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.InventoryCategoryConfig?.Enable ?? false
            });
            // The default resolver covers any pointer without its own resolver, which among the
            // registered readers is inventory_items. It keys on Company_Code plus Item_Code, so
            // company C1 and item I9 yield ("natural", ["C1", "I9"]). It casts straight to
            // JObject, so the record must be a JObject with both properties present, or the call
            // throws.
            var changeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj => ("natural", new[] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Item_Code"].ToString() }),
            };
            // Job requisitions, transactions, categories and warehouses each get their own key
            // below, replacing the Item_Code-based default.
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/ic/1/job_requisitions").UseKeyResolver(JobRequisitionsKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/ic/1/inv_transactions").UseKeyResolver(InventoryTransactionsKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/ic/1/inventory_category").UseKeyResolver(InventoryCategoryKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/ic/1/warehouses").UseKeyResolver(WarehousesKeyResolver);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(changeDetectorProviderOptions);
        }
        /// <summary>
        /// A requisition line is identified by company, transfer type, transaction reference and
        /// requisition sequence, so two lines under one reference differ only in sequence.
        /// </summary>
        private static (string BackendStrategyKey, string[] KeyColumns) JobRequisitionsKeyResolver(object obj)
        {
            // JObject.FromObject accepts any object that serialises to a JSON object, whereas the
            // other resolvers need the record to already be a JObject.
            var j = JObject.FromObject(obj);

            return ("natural", new[] { j["Company_Code"].ToString(), j["Transfer_Type"].ToString(), j["Transaction_Reference"].ToString(), j["Requisition_Sequence"].ToString() });
        }

        /// <summary>
        /// Same shape as the requisition key but ending in Transaction_Sequence; values C1, T, R5
        /// and 3 give ("natural", ["C1", "T", "R5", "3"]).
        /// </summary>
        private static (string BackendStrategyKey, string[] KeyColumns) InventoryTransactionsKeyResolver(object obj)
        {
            var j = (JObject)obj;

            return ("natural", new[] { j["Company_Code"].ToString(), j["Transfer_Type"].ToString(), j["Transaction_Reference"].ToString(), j["Transaction_Sequence"].ToString() });
        }

        /// <summary>
        /// Warehouses are unique per company, so the key is just Company_Code and Warehouse_Code.
        /// </summary>
        private static (string BackendStrategyKey, string[] KeyColumns) WarehousesKeyResolver(object obj)
        {
            var j = (JObject)obj;

            return ("natural", new[] { j["Company_Code"].ToString(), j["Warehouse_Code"].ToString() });
        }
        /// <summary>
        /// Categories are keyed by Company_Code and Item_Category.
        /// </summary>
        private static (string BackendStrategyKey, string[] KeyColumns) InventoryCategoryKeyResolver(object obj)
        {
            var j = (JObject)obj;

            return ("natural", new[] { j["Company_Code"].ToString(),  j["Item_Category"].ToString() });
        }
        /// <summary>
        /// The base calls this per pointer; the provider picks the resolver configured for that
        /// pointer, or the default one.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
