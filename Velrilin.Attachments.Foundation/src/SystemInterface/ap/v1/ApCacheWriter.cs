/*
 * Defines the accounts-payable cache writer service, registered under the cache writer service
 * name with its own config type and the shared system config type. The constructor registers one
 * data reader per data object, vendors and sales taxes, and gives each an upload flag read from
 * config. Change detection for any data object is handed to the injected provider.
 */
using System.Net.Http;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using Velrilin.Attachments.Foundation.SystemInterface.ap.v1.vendors;
using ryAP_v1_sai = Velrilin.Attachments.Foundation.SystemInterface.ap.v1.sales_taxes.SalesTaxesDataReader;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Threading;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1
{
    [ServiceRunner(ApConstants.CACHE_WRITER_SERVICE_NAME, typeof(ApCacheWriterConfig), typeof(FoundationSystemConfig))]
    public class ApCacheWriter : CacheWriterServiceWithDiffySupportV2<ApCacheWriterConfig, FoundationSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public ApCacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            var dataObject = ApConstants.VendorDataObject;
            // Comparing the null-conditional chain with true means a missing config, section or
            // entry counts as disabled. UploadObject is then false and no exception is thrown.
            var vendorsConfig = new CacheWriterObjectConfig { UploadObject = Config?.CacheWriterServiceConfig?.Vendors?.Enable == true };
            base.RegisterDataReader<VendorDataReader>(dataObject, vendorsConfig);

            var salesTaxesDataObject = ApConstants.SalesTaxesDataObject;
            var salesTaxesConfig = new CacheWriterObjectConfig { UploadObject = Config?.CacheWriterServiceConfig?.SalesTaxes?.Enable == true};
            RegisterDataReader<ryAP_v1_sai>(salesTaxesDataObject, salesTaxesConfig);
        }

        /// <summary>
        /// Passes the pointer, such as foundation/ap/1/vendors, straight to the injected provider
        /// and returns whatever detector it supplies.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
