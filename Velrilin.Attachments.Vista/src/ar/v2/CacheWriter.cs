/*
 * Feeds Vista AR v2 data into the cache by registering one DataReader per object pointer with the
 * base CacheWriterServiceWithDiffySupportV2. Each registration carries an UploadObject flag read
 * from CacheWriterConfig. Transaction lines also carry a month filter in their own config type.
 * The base class calls GetChangeDetector by pointer, and that call is passed on to the injected
 * provider, so change detection is set up outside this class. The HTTP client factory, logger and
 * cancellation token go straight to the base.
 */
using System.Threading;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ar.v2
{
    [PriviNia.Core.Plugins.ServiceRunner.ServiceRunner(CacheWriter.ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig,ViewpointSystemConfig>
    {
        /// <summary>
        /// Set once in the constructor and used only by GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// Internal, so it is usable by the attribute and within this assembly.
        /// </summary>
        internal const string ServiceRunnerName = "vista/ar/2 Cache Writer";

        /// <summary>
        /// Registers all readers inside the constructor, and the base constructor runs before this
        /// body. A null ApiConfig or section makes UploadObject false rather than throwing.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            System.Net.Http.IHttpClientFactory httpClientFactory,
            ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

            // Assigned before any registration, so the provider is stored before any reader is
            // registered.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            
            // The third argument is null for every registration here.
            RegisterDataReader<ar.v2.batch_entries.DataReader>("vista/ar/2/batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.batch_entries?.Enable ?? false,

                },
                null);


            // Same pattern as batch_entries: the reader type and pointer pair up by name, and
            // UploadObject follows the section's Enable flag.
            RegisterDataReader<ar.v2.batch_entry_lines.DataReader>("vista/ar/2/batch_entry_lines",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.batch_entry_lines?.Enable ?? false,

                },
                null);


            // The description in CacheWriterConfig shows this reader drawing on batch rows whose
            // Source is AR Invoice or AR Receipt.
            RegisterDataReader<ar.v2.batches.DataReader>("vista/ar/2/batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.batches?.Enable ?? false,

                },
                null);
            RegisterDataReader<ar.v2.company_parameters.DataReader>("vista/ar/2/company_parameters",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? false,

                },
                null);

            RegisterDataReader<ar.v2.credit_notes.DataReader>("vista/ar/2/credit_notes",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.credit_notes?.Enable ?? false,

                },
                null);

            RegisterDataReader<ar.v2.customers.DataReader>("vista/ar/2/customers",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.customers?.Enable ?? false,

                },
                null);

            RegisterDataReader<ar.v2.distribution_codes.DataReader>("vista/ar/2/distribution_codes",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.distribution_codes?.Enable ?? false,

                },
                null);

            RegisterDataReader<ar.v2.receivable_types.DataReader>("vista/ar/2/receivable_types",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.receivable_types?.Enable ?? false,

                },
                null);

            RegisterDataReader<ar.v2.transactions.DataReader>("vista/ar/2/transactions",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.transactions?.Enable ?? false,

                },
                null);

            // Unlike the other readers, this one is given a transaction_lines.DataReaderConfig so
            // it can carry MthFilter. A missing filter becomes string.Empty, which the setting's
            // description treats as including all records.
            RegisterDataReader<ar.v2.transaction_lines.DataReader>("vista/ar/2/transaction_lines",
                new transaction_lines.DataReaderConfig()
                {
                    UploadObject = Config?.ApiConfig?.transaction_lines?.Enable ?? false,
                    MthFilter = Config?.ApiConfig?.transaction_lines?.MthFilter ?? string.Empty

                },
                null);


        }


        /// <summary>
        /// Returns whatever detector the provider gives for the pointer; any pointer the provider
        /// does not recognise behaves however the provider handles it.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
