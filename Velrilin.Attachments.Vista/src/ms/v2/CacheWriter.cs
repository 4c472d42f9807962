/*
 * Sets up the vista/ms/2 cache writer. The constructor registers one data reader type per data
 * object pointer, each with an UploadObject flag taken from CacheWriterConfig, and hands the
 * registrations to the base class. GetChangeDetector answers the base class's requests for change
 * detection by passing the pointer to the injected IDataObjectChangeDetectorProvider. The provider
 * is stored before any reader is registered, and the flags are read only while the constructor
 * runs.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries;
using Velrilin.Attachments.Vista.ms.v2.invoice_batches;
using Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries;
using Velrilin.Attachments.Vista.ms.v2.ticket_batches;
using Velrilin.Attachments.Vista.ms.v2.tickets;
using Velrilin.Attachments.Vista.ms.v2.invoices;
using Velrilin.Attachments.Vista.ms.v2.quotes;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Threading;
using Velrilin.Attachments.Vista.ms.v2.company_parameters;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override;

namespace Velrilin.Attachments.Vista.ms.v2
{
    [ServiceRunner("vista/ms/2 Cache Writer", typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Supplies change detectors per pointer; assigned only in the constructor and used only by
        /// GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "vista/ms/2 Cache Writer";

        public CacheWriter(IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,
            ILogger logger, CancellationToken cancellationToken
            ) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Every step of each gate uses ?. before ?? false, so a null Config, ApiConfig or
            // group gives false. The reader is registered either way; the flag only reaches
            // UploadObject.
            RegisterDataReader<MsQuotesDataReader>(
                "vista/ms/2/quotes",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.quotes?.Enable ?? false
                }
                );

            RegisterDataReader<MsQuotePriceOverridesDataReader>(
                "vista/ms/2/quote_prc_override",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.quote_prc_override?.Enable ?? false
                }
                );

            RegisterDataReader<TicketBatchesDataReader>(
                "vista/ms/2/ticket_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.ticket_batches?.Enable ?? false
                }
                );

            RegisterDataReader<InvoiceBatchesDataReader>(
                "vista/ms/2/invoice_batches",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.invoice_batches?.Enable ?? false
                }
                );

            // This pointer uses inv_batch_entries, matching the config property name and
            // ActionProcessor's invoice entry actions.
            RegisterDataReader<InvoiceBatchEntriesDataReader>(
                "vista/ms/2/inv_batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.inv_batch_entries?.Enable ?? false
                }
                );

            // CacheWriterConfig's constructor does not create ticket_batch_entries, so on a
            // default config this chain stops at the null group and gives false.
            RegisterDataReader<TicketBatchEntriesDataReader>(
                "vista/ms/2/ticket_batch_entries",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.ticket_batch_entries?.Enable ?? false
                }
                );

            RegisterDataReader<TicketsDataReader>(
                "vista/ms/2/tickets",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.tickets?.Enable ?? false
                }
                );

            RegisterDataReader<InvoicesDataReader>(
                "vista/ms/2/invoices",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.invoices?.Enable ?? false
                }
                );

            RegisterDataReader<CompanyParametersDataReader>(
                "vista/ms/2/company_parameters",
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? false
                }
                );
        }


        /// <summary>
        /// Passes the pointer straight to the provider and returns its detector unchanged. This
        /// class adds no caching, lookup or null handling, so the mapping from pointer to detector
        /// lives entirely in the provider.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

    }
}
