/*
 * Declares the AP version 2 cache writer service. It registers one data reader per AP data object,
 * each under its own vista/ap/2 pointer, and marks a reader for upload only when the matching
 * section of Config.ApiConfig has Enable set to true. The constructor reads Config after the base
 * constructor has run; if Config is still null at that point, every reader is registered with
 * upload off. GetChangeDetector is an override that hands each pointer to the injected provider,
 * so change detection depends entirely on that provider.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using IObjectChangeDetector = ChangeAndDeletionTooling.IObjectChangeDetector;
namespace Velrilin.Attachments.Vista.ap.v2
{
    [ServiceRunner("vista/ap/2 Cache Writer", typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Set once in the constructor and used only by GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Holds the same text as the name in the ServiceRunner attribute on the class; changing
        /// one without the other makes them differ.
        /// </summary>
        internal const string ServiceRunnerName = "vista/ap/2 Cache Writer";

        public CacheWriter(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // A reader is registered even when it is disabled; only UploadObject changes. The
            // null-conditional chain ends in == true, so a null Config, ApiConfig or section gives
            // false. For example, if ApiConfig.company_parameters is null, the chain yields null
            // == true, which is false, and that object is not uploaded.
            RegisterDataReader<company_parameters.DataReader>("vista/ap/2/company_parameters", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.company_parameters?.Enable == true });

            RegisterDataReader<inv_batch_entries.DataReader>("vista/ap/2/inv_batch_entries", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.inv_batch_entries?.Enable == true });
            RegisterDataReader<inv_batches.DataReader>("vista/ap/2/inv_batches", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.inv_batches?.Enable == true });
            RegisterDataReader<invoices.DataReader>("vista/ap/2/invoices", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.invoices?.Enable == true });
            RegisterDataReader<invoice_holds.InvoiceHoldsDataReader>("vista/ap/2/invoice_holds", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.invoice_holds?.Enable == true });
            RegisterDataReader<invoice_line_details.DataReader>("vista/ap/2/invoice_line_details", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.invoice_line_details?.Enable == true });

            RegisterDataReader<pay_batches.PayBatchesDataReader>("vista/ap/2/pay_batches", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.pay_batches?.Enable == true });
            RegisterDataReader<pay_categories.DataReader>("vista/ap/2/pay_categories", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.pay_categories?.Enable == true });
            RegisterDataReader<pay_types.DataReader>("vista/ap/2/pay_types", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.pay_types?.Enable == true });
            RegisterDataReader<payment_histories.DataReader>("vista/ap/2/payment_histories", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.payment_histories?.Enable == true });

            RegisterDataReader<unapproved_invoices.DataReader>("vista/ap/2/unapproved_invoices", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.unapproved_invoices?.Enable == true });

            RegisterDataReader<vendor_compliances.DataReader>("vista/ap/2/vendor_compliances", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.vendor_compliances?.Enable == true });
            RegisterDataReader<vendor_holds.DataReader>("vista/ap/2/vendor_holds", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.vendor_holds?.Enable == true });
            RegisterDataReader<vendors.DataReader>("vista/ap/2/vendors", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.vendors?.Enable == true });

            RegisterDataReader<rel_retainage_batch.RelRetainageBatchDataReader>("vista/ap/2/rel_retainage_batch", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.rel_retainage_batch?.Enable == true });
            RegisterDataReader<rel_ret_bat_entries.RelRetainageBatchEntryDataReader>("vista/ap/2/rel_ret_bat_entries", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.rel_ret_bat_entries?.Enable == true });

            RegisterDataReader<pay_batch_entries.PayBatchEntriesDataReader>("vista/ap/2/pay_batch_entries", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.pay_batch_entries?.Enable == true });
        }

        /// <summary>
        /// The pointer goes to the provider unchanged, and whatever the provider returns is passed
        /// back as is.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
