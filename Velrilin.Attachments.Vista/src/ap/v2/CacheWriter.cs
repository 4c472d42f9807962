/*
 * Sets up the cache writer service for the vista/ap/2 data objects. The constructor registers one
 * data reader per object pointer with the base class, each paired with a per-object config built
 * from the Enable flags in CacheWriterConfig. The GetChangeDetector override hands change
 * detection for each pointer to an injected provider. That provider is the only state this class
 * holds itself, and every registration happens during construction, after the base constructor has
 * run.
 */
using System.Net.Http;
using System.Threading;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ap.v2
{
    /// <summary>
    /// Names the service with ServiceRunnerName and declares CacheWriterConfig and
    /// ViewpointSystemConfig as its config and system schema types, matching the generic arguments
    /// of the base class.
    /// </summary>
    [ServiceRunner(
        serviceName: ServiceRunnerName,
        configSchemaType: typeof(CacheWriterConfig),
        systemSchemaType: typeof(ConfigModels.ViewpointSystemConfig)
    )]
    public class CacheWriter :
        CacheWriterServiceWithDiffySupportV2<CacheWriterConfig,
            ConfigModels.ViewpointSystemConfig>
    {
        /// <summary>
        /// Injected provider kept only to answer GetChangeDetector; registration does not use it.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// Constant, so the attribute above and other code in the assembly read the same service
        /// name string.
        /// </summary>
        internal const string ServiceRunnerName = "vista/ap/2 Cache Writer";

        /// <summary>
        /// Config is read below only after the base constructor has run, so every UploadObject
        /// value reflects what Config holds at that point. Each ?. chain falls back to default,
        /// which is false, when Config, ApiConfig or the object's own section is null. A missing
        /// section therefore registers its reader with uploading off rather than throwing.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Each call pairs a reader type with the pointer string for its object under
            // vista/ap/2. Example: with ApiConfig.company_parameters.Enable set to true, this
            // reader is registered with UploadObject true; left unset, it is registered with
            // false.
            RegisterDataReader<company_parameters.DataReader>("vista/ap/2/company_parameters",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? default
                }
            );
            RegisterDataReader<inv_batch_entries.DataReader>("vista/ap/2/inv_batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.inv_batch_entries?.Enable ?? default
                }
            );
            RegisterDataReader<inv_batches.DataReader>("vista/ap/2/inv_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.inv_batches?.Enable ?? default
                }
            );
            // Invoices is the only reader here given a derived config type, which carries its two
            // filters through unchanged. MthFilter stays a string, and LookbackPeriodFilter is
            // null when Config, ApiConfig or the invoices section is null. Which filter is applied
            // is decided by the invoices reader, not here.
            RegisterDataReader<invoices.DataReader>("vista/ap/2/invoices",
                new invoices.DataReaderConfig
                {
                    UploadObject = Config?.ApiConfig?.invoices?.Enable ?? default,
                    MthFilter = Config?.ApiConfig?.invoices?.MthFilter,
                    LookbackPeriodFilter = Config?.ApiConfig?.invoices?.LookbackPeriod ?? null
                }
            );
            RegisterDataReader<invoice_holds.InvoiceHoldsDataReader>("vista/ap/2/invoice_holds",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.invoice_holds?.Enable ?? default
                }
            );
            RegisterDataReader<invoice_line_details.DataReader>("vista/ap/2/invoice_line_details",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.invoice_line_details?.Enable ?? default
                }
            );
            RegisterDataReader<pay_batches.PayBatchesDataReader>("vista/ap/2/pay_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pay_batches?.Enable ?? default
                }
            );
            RegisterDataReader<pay_categories.DataReader>("vista/ap/2/pay_categories",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pay_categories?.Enable ?? default
                }
            );
            RegisterDataReader<pay_types.DataReader>("vista/ap/2/pay_types",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pay_types?.Enable ?? default
                }
            );
            RegisterDataReader<payment_histories.DataReader>("vista/ap/2/payment_histories",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.payment_histories?.Enable ?? default
                }
            );
            RegisterDataReader<unapproved_invoices.DataReader>("vista/ap/2/unapproved_invoices",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.unapproved_invoices?.Enable ?? default
                }
            );
            RegisterDataReader<vendor_compliances.DataReader>("vista/ap/2/vendor_compliances",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.vendor_compliances?.Enable ?? default
                }
            );
            RegisterDataReader<vendor_holds.DataReader>("vista/ap/2/vendor_holds",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.vendor_holds?.Enable ?? default
                }
            );
            RegisterDataReader<vendors.DataReader>("vista/ap/2/vendors",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.vendors?.Enable ?? default
                }
            );
            RegisterDataReader<rel_retainage_batch.RelRetainageBatchDataReader>("vista/ap/2/rel_retainage_batch",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.rel_retainage_batch?.Enable ?? default
                }
            );
            RegisterDataReader<rel_ret_bat_entries.RelRetainageBatchEntryDataReader>("vista/ap/2/rel_ret_bat_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.rel_ret_bat_entries?.Enable ?? default
                }
            );
            RegisterDataReader<pay_batch_entries.PayBatchEntriesDataReader>("vista/ap/2/pay_batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.pay_batch_entries?.Enable ?? default
                }
            );
        }

        /// <summary>
        /// Returns whatever detector the injected provider gives for the pointer. Nothing here
        /// caches, validates or wraps the result, so a null or unknown pointer gets the provider's
        /// own handling.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider
                .ProvideChangeDetector(dataObjectPointer);
        }
    }
}
