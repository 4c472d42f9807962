/*
 * Declares the Sage 100 cache-writer service. On construction it registers one data reader per
 * cached object type with the base CacheWriterService, and pairs each reader with its own section
 * of Sage100CacheWriterConfig. The eleven registrations cover jobs, vendors, subcontracts, cost
 * types, chart of accounts, purchase orders, clients, cost codes, change orders, and AR and AP
 * invoices.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AP;
using Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AccountingReport;
using Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AR;
using Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM;
using Velrilin.Attachments.Sage100.CacheWriters.DataReaders.Service;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Threading;

namespace Velrilin.Attachments.Sage100.CacheWriters
{
    /// <summary>
    /// The attribute exposes the service under ServiceRunnerName and names the two config types,
    /// which are the same types as the base class's generic arguments.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(Sage100CacheWriterConfig), typeof(Sage100SystemConfig))]
    public class Sage100CacheWriter : CacheWriterService<Sage100CacheWriterConfig, Sage100SystemConfig>
    {
        private const string ServiceRunnerName = "Sage100 Cache Writer";
        public Sage100CacheWriter(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // The base constructor runs before this body, so Config is available here; each reader
            // type is paired with the config property for the same object.
            RegisterDataCacheHandler<JobDataReader>(Config.JobConfig);
            RegisterDataCacheHandler<VendorDataReader>(Config.VendorConfig);
            RegisterDataCacheHandler<SubcontractDataReader>(Config.SubcontractConfig);
            RegisterDataCacheHandler<CostTypeDataReader>(Config.CostTypeConfig);
            RegisterDataCacheHandler<ChartOfAccountDataReaders>(Config.ChartOfAccountConfig);
            RegisterDataCacheHandler<PurchaseOrderDataReader>(Config.PurchaseOrderConfig);
            RegisterDataCacheHandler<ClientDataReader>(Config.ClientConfig);
            RegisterDataCacheHandler<CostCodeDataReader>(Config.CostCodeConfig);
            RegisterDataCacheHandler<ChangeOrderDataReader>(Config.ChangeOrderConfig);
            RegisterDataCacheHandler<ArInvoiceDataReader>(Config.ArInvoiceConfig);
            RegisterDataCacheHandler<ApInvoiceDataReader>(Config.ApInvoiceConfig);
        }
        
    }
}
