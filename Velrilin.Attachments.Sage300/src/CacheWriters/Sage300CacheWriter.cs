/*
 * Registers twelve Sage300 data readers with a cache-writing service runner, one per data object
 * pointer in the jc and ap groups. It also hands change detection for each pointer to an injected
 * provider. The base class receives the job context, HTTP client factory, logger and cancellation
 * token and drives the readers. This class only decides which readers exist, whether each one
 * uploads, and which detector a pointer gets.
 */
using System.Threading;
using System.Net.Http;
using System.ComponentModel.Composition;
using Microsoft.Extensions.DependencyInjection;
using AutoMapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Messaging;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jobs;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.standard_cost_codes;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.cost_codes;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.extras_sub_jobs;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments_headers;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payments;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payment_line_items;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.accounting_periods;
using ChangeAndDeletionTooling;

namespace Velrilin.Attachments.Sage300.CacheWriters
{
    /// <summary>
    /// Exposes the class as a service runner under ServiceRunnerName, with Sage300CacheWriterConfig
    /// as its own settings and Sage300SystemConfig as the system settings, matching the generic
    /// arguments of the base class.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(Sage300CacheWriterConfig), typeof(Sage300SystemConfig))]
    public class Sage300CacheWriter : CacheWriterServiceWithDiffySupportV2<Sage300CacheWriterConfig, Sage300SystemConfig>
    {
        public const string ServiceRunnerName = "Sage300 Cache Writer";

        /// <summary>
        /// Held only so GetChangeDetector can resolve a detector for each data object pointer.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;


        /// <summary>
        /// Registration happens here, after the base constructor has run, so every reader is known
        /// before the service does any work. Config is read with null-conditional access, so a
        /// missing config or a missing per-object section does not throw.
        /// </summary>
        public Sage300CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // For obvious reasons your data object point should be of the form group/entity/version/object.
            RegisterDataReader<JobDataReader>("sage300/jc/1/jobs", new CacheWriterObjectConfig { UploadObject = Config?.JobConfig?.UploadObject ?? true });
            // Each UploadObject flag falls back to true when either Config or the object's own
            // section is null, so an object is uploaded unless a present section sets the flag to
            // false.
            RegisterDataReader<StandardCostCodeDataReader>("sage300/jc/1/standard_cost_codes", new CacheWriterObjectConfig { UploadObject = Config?.StandardCostCodeConfig?.UploadObject ?? true });
            RegisterDataReader<CostCodeDataReader>("sage300/jc/1/cost_codes", new CacheWriterObjectConfig { UploadObject = Config?.CostCodeConfig?.UploadObject ?? true });
            RegisterDataReader<ExtrasSubJobDataReader>("sage300/jc/1/extras_sub_jobs", new CacheWriterObjectConfig { UploadObject = Config?.ExtrasSubJobConfig?.UploadObject ?? true });
            RegisterDataReader<CommitmentDataReader>("sage300/jc/1/commitments", new CacheWriterObjectConfig { UploadObject = Config?.CommitmentConfig?.UploadObject ?? true });
            RegisterDataReader<CommitmentHeaderDataReader>("sage300/jc/1/commitments_headers", new CacheWriterObjectConfig { UploadObject = Config?.CommitmentHeaderConfig?.UploadObject ?? true });
            RegisterDataReader<VendorDataReader>("sage300/ap/1/vendors", new CacheWriterObjectConfig { UploadObject = Config?.VendorConfig?.UploadObject ?? true });
            RegisterDataReader<InvoiceBatchDataReader>("sage300/ap/1/invoice_batches", new CacheWriterObjectConfig { UploadObject = Config?.InvoiceBatchConfig?.UploadObject ?? true });
            RegisterDataReader<InvoiceDataReader>("sage300/ap/1/invoices", new CacheWriterObjectConfig { UploadObject = Config?.InvoiceConfig?.UploadObject ?? true });
            RegisterDataReader<PaymentDataReader>("sage300/ap/1/payments", new CacheWriterObjectConfig { UploadObject = Config?.PaymentConfig?.UploadObject ?? true });
            RegisterDataReader<PaymentLineItemDataReader>("sage300/ap/1/payment_line_items", new CacheWriterObjectConfig { UploadObject = Config?.PaymentLineItemConfig?.UploadObject ?? true });
            RegisterDataReader<AccountingPeriodDataReader>("sage300/ap/1/accounting_periods", new CacheWriterObjectConfig { UploadObject = Config?.AccountingPeriodConfig?.UploadObject ?? true });
        }

        /// <summary>
        /// Resolution is delegated wholly to the injected provider, using the same pointer string
        /// that was registered above, for example "sage300/ap/1/vendors".
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
