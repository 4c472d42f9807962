/*
 * Registers five Viewpoint accounts-receivable objects with the cache-writer base service. The
 * config schema gives each object one enable switch, and invoices also get a month filter. The
 * constructor turns each switch into a CacheWriterObjectConfig while registering the matching data
 * reader under its object pointer. Change detection is handed per pointer to an injected provider.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// Schema for this service's settings; the Title and Description attributes label each section,
    /// and every nested class is one object's settings under ApiConfig.
    /// </summary>
    public class ViewpointAR1CacheWriterConfig : PriviNia.Core.SystemInterface.CacheWriterConfig
    {
        [Title("Viewpoint/ar/1")]
        public Api ApiConfig { get; set; }

        public class CreditNotes
        {
            [Description("ARCM -> Viewpoint/ar/1/credit_notes")]
            public bool Enable { get; set; }
        }

        public class Customers
        {
            [Description("ARCM -> Viewpoint/ar/1/customers")]
            public bool Enable { get; set; }
        }

        public class DistributionCodes
        {
            [Description("ARCO -> Viewpoint/ar/1/distribution_codes")]
            public bool Enable { get; set; }
        }

        public class Invoices
        {
            [Description("ARTH, ARTL -> Viewpoint/ar/1/invoices")]
            public bool Enable { get; set; }

            /// <summary>
            /// Kept as a string and passed unparsed to the invoice reader as InvoiceMthFilter, so
            /// any format checking happens there, not here.
            /// </summary>
            [Description("Provide the oldest MthOpened date to include in the Invoices load.  Ex 2018-01-01")]
            public string MthFilter { get; set; }
        }

        public class ReceivableTypes
        {
            [Description("ARRT -> Viewpoint/ar/1/receivable_types")]
            public bool Enable { get; set; }
        }

        public class Api
        {
            [Title("Credit Notes")]
            public CreditNotes CreditNotes { get; set; }

            [Title("Customers")]
            public Customers Customers { get; set; }

            [Title("Distribution Codes")]
            public DistributionCodes DistributionCodes { get; set; }

            [Title("Invoices")]
            public Invoices Invoices { get; set; }

            [Title("Receivable Types")]
            public ReceivableTypes ReceivableTypes { get; set; }
        }
    }

    /// <summary>
    /// Binds the runner name to this writer's own config type and the shared Viewpoint system
    /// config, matching the two generic arguments of the base class.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(ViewpointAR1CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointAR1CacheWriter : CacheWriterServiceWithDiffySupportV2<ViewpointAR1CacheWriterConfig, ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        internal const string ServiceRunnerName = "Viewpoint/ar/1 Cache Writer";

        /// <summary>
        /// Readers are registered from Config after the base constructor has run; if ApiConfig or
        /// any of its sections is null, reading Enable throws NullReferenceException and the
        /// service is not constructed.
        /// </summary>
        public ViewpointAR1CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,
            ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Each registration pairs a reader type with the pointer string it serves; a false
            // Enable still registers the reader, only with UploadObject set to false.
            RegisterDataReader<CreditNotesDataReader>("Viewpoint/ar/1/credit_notes",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.CreditNotes.Enable
               });

            RegisterDataReader<CustomerDataReader>("Viewpoint/ar/1/customers",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.Customers.Enable
               });

            RegisterDataReader<DistributionCodeDataReader>("Viewpoint/ar/1/distribution_codes",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.DistributionCodes.Enable
               });

            // Invoices use the derived InvoiceDataReaderConfig so the month filter travels to the
            // reader together with the upload switch.
            RegisterDataReader<InvoiceDataReader>("Viewpoint/ar/1/invoices",
               new InvoiceDataReaderConfig
               {
                   UploadObject = Config.ApiConfig.Invoices.Enable,
                   InvoiceMthFilter = Config.ApiConfig.Invoices.MthFilter,
               });

            RegisterDataReader<ReceivableTypesDataReader>("Viewpoint/ar/1/receivable_types",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.ReceivableTypes.Enable
               });
        }

        /// <summary>
        /// Called by the base service with an object pointer; the result is whatever the injected
        /// provider returns for it, with no caching or null check here.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
