/*
 * Registers the Vista GL v2 cache writer service and a data reader for each of its ten data
 * objects. Each reader is tied to a "vista/gl/2/..." pointer and gets an upload flag taken from
 * the matching Enable switch in the loaded configuration. The transactions reader also gets two
 * filter strings. The base class calls GetChangeDetector per data object pointer, and that call
 * goes to the injected provider.
 */
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using GnetLogger;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.gl.v2
{
    /// <summary>
    /// The attribute name and the two config types tie this class to its CacheWriterConfig schema
    /// and to the Viewpoint system settings.
    /// </summary>
    [ServiceRunner("vista/gl/2 Cache Writer", typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Held only so GetChangeDetector can hand each data object its own detector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// Holds the same string as the ServiceRunner attribute above.
        /// </summary>
        internal const string ServiceRunnerName = "vista/gl/2 Cache Writer";

        /// <summary>
        /// The base constructor runs first, so Config is read only after the base has had the
        /// chance to set it.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext,
                           IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
                           IHttpClientFactory httpClientFactory,
                           ILogger logger,
                           CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;




            // Every object is registered whatever its setting, and only UploadObject follows the
            // switch. The null-conditional chain with "== true" turns a missing Config, ApiConfig
            // or section into false, so such an object is not uploaded.
            RegisterDataReader<account_parts.DataReader >("vista/gl/2/account_parts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.account_parts?.Enable == true });
                                
            RegisterDataReader<chart_of_accounts.DataReader >("vista/gl/2/chart_of_accounts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.chart_of_accounts?.Enable == true });
                                
            RegisterDataReader<company_parameters.DataReader >("vista/gl/2/company_parameters", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.company_parameters?.Enable == true });
                                
            RegisterDataReader<fiscal_years.DataReader >("vista/gl/2/fiscal_years", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.fiscal_years?.Enable == true });
                                
            RegisterDataReader<intercomp_accounts.DataReader >("vista/gl/2/intercomp_accounts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.intercomp_accounts?.Enable == true });
                                
            RegisterDataReader<journals.DataReader >("vista/gl/2/journals", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.journals?.Enable == true });
                                
            RegisterDataReader<report_categories.DataReader >("vista/gl/2/report_categories", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.report_categories?.Enable == true });
                                
            RegisterDataReader<trans_batch_entries.DataReader >("vista/gl/2/trans_batch_entries", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.trans_batch_entries?.Enable == true });
                                
            RegisterDataReader<trans_batches.DataReader >("vista/gl/2/trans_batches", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.trans_batches?.Enable == true });
                                
            // Transactions uses its own reader and config type so it can carry MthFilter and
            // GLAcctFilter. Both are passed on unchanged and are null when the section or the
            // setting is missing.
            RegisterDataReader<transactions.TransactionDataReader>("vista/gl/2/transactions", new transactions.TransactionDataReaderConfig { UploadObject = Config?.ApiConfig?.transactions?.Enable == true, MthFilter = Config?.ApiConfig?.transactions?.MthFilter, GLAcctFilter = Config?.ApiConfig?.transactions?.GLAcctFilter });
                                
        }

        /// <summary>
        /// Each pointer, such as "vista/gl/2/journals", gets its detector from the provider rather
        /// than from one shared instance.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
