/*
 * Groups the cache writer's per-object settings into one section for each data object: jobs,
 * standard and plain cost codes, extras, commitments, payment line items, vendors, invoice
 * batches, invoices, payments and accounting periods. Each section carries its own upload toggle,
 * and the whole set builds on the shared config base.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class Sage300CacheWriterConfig : ConfigBase
    {
        [Title("Job Config")]
        public JobCacheWriterObjectConfig JobConfig { get; set; }

        [Title("Standard Cost Code Config")]
        public StandardCostCodeConfig StandardCostCodeConfig { get; set; }

        [Title("Cost Code Config")]
        public CostCodeConfig CostCodeConfig { get; set; }

        [Title("Extras SubJob Config")]
        public ExtrasSubJobConfig ExtrasSubJobConfig { get; set; }

        [Title("Commitment Config")]
        public CommitmentCacheWriterObjectConfig CommitmentConfig { get; set; }

        /// <summary>
        /// Uses the same type as CommitmentConfig, so the header-only section also carries the
        /// upload flag, the cutoff date and the hidden kind options.
        /// </summary>
        [Title("Commitment header only Config")]
        public CommitmentCacheWriterObjectConfig CommitmentHeaderConfig { get; set; }

        [Title("Payment Line Item Config")]
        public PaymentLineItemConfig PaymentLineItemConfig { get; set; }

        [Title("Vendor Config")]
        public VendorConfig VendorConfig { get; set; }

        [Title("Invoice Batch Config")]
        public InvoiceBatchConfig InvoiceBatchConfig { get; set; }

        [Title("Invoice Config")]
        public InvoiceConfig InvoiceConfig { get; set; }

        [Title("Payment Config")]
        public PaymentConfig PaymentConfig { get; set; }

        [Title("Accounting Period")]
        public AccountingPeriodConfig AccountingPeriodConfig { get; set; }
    }
}
