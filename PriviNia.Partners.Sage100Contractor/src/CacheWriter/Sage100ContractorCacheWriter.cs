/*
 * Defines the Sage 100 Contractor cache writer service and a settings model of upload flags and
 * cache names. The constructor registers six data readers, each paired with its own object section
 * of Sage100ContractorCacheWriterConfig. It reads Config, which the base constructor has set up
 * before this body runs. SageDataObjectConfiguration groups a bool flag and a cache name for each
 * of five object kinds, and nothing else in this file refers to it.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Threading;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    [ServiceRunner("Sage100Contractor-v1 Cache Writer", typeof(Sage100ContractorCacheWriterConfig))]
    public class Sage100ContractorCacheWriter : CacheWriterService<Sage100ContractorCacheWriterConfig, SystemConfigBase>
    {
        /// <summary>
        /// This holds the same text as the ServiceRunner attribute above, so a change to one should
        /// be made to both.
        /// </summary>
        const string serviceRunnerName = "Sage100Contractor-v1 Cache Writer";

        
        /// <summary>
        /// Each registration binds one reader type to one config section. A null section is passed
        /// on as null, and what the base class does with it decides how that reader behaves.
        /// </summary>
        public Sage100ContractorCacheWriter(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // Client Types
            RegisterDataCacheHandler<ClientTypeCacheDataReader>(Config.ClientTypeConfig);

            // Clients
            RegisterDataCacheHandler<ClientCacheDataReader>(Config.ClientConfig);

            // Vendors
            RegisterDataCacheHandler<VendorCacheDataReader>(Config.VendorConfig);

            // Jobs
            RegisterDataCacheHandler<JobCacheDataReader>(Config.JobConfig);

            // ArInvoices
            RegisterDataCacheHandler<ArInvoiceCacheDataReader>(Config.ArInvoiceConfig);

            // ApInvoices
            RegisterDataCacheHandler<ApInvoiceCacheDataReader>(Config.ApInvoiceConfig);
        }
    }
    /// <summary>
    /// Each setting comes as a pair: a bool that turns an upload on, and a string naming the cache
    /// it goes to. Titles are used on the flags and Descriptions on the names.
    /// </summary>
    public class SageDataObjectConfiguration
    {
        [Title("Upload Jobs To Data Cache")]
        public bool UploadJobs { get; set; }

        [Description("Job Data Cache Name")]
        public string JobDataCacheName { get; set; }

        [Title("Upload Job Clients To Data Cache")]
        public bool UploadJobClients { get; set; }

        [Description("Job Client Data Cache Name")]
        public string JobClientDataCacheName { get; set; }

        [Title("Upload Job Vendors To Data Cache")]
        public bool UploadJobVendors { get; set; }

        [Description("Job Vendor Data Cache Name")]
        public string JobVendorDataCacheName { get; set; }

        [Title("AP Invoices To Data Cache")]
        public bool UploadApInvoices { get; set; }

        [Description("AP Invoice Data Cache Name")]
        public string ApInvoiceDataCacheName { get; set; }

        [Title("AR Invoices To Data Cache")]
        public bool UploadArInvoices { get; set; }

        [Description("AR Invoice Data Cache Name")]
        public string ArInvoiceDataCacheName { get; set; }

    }


}
