/*
 * Builds a cache-writer service that exports five project-management data sets from the source SQL
 * database: cost codes, change orders, budgets, cost types and subcontracts. The constructor
 * registers one data reader per set under a fixed object key. Each reader's upload flag comes from
 * the matching Enable switch in PmCacheWriterConfig. The base class gets the job context, HTTP
 * client factory, logger and cancellation token, and it gets change detectors through
 * GetChangeDetector, which hands the object pointer straight to the injected provider.
 * PmCacheWriterConfig creates all five switch sections up front, so a fresh config has every set
 * present but disabled.
 */
using Autofac;
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.cost_codes;
using System.IO.Compression;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2
{
    /// <summary>
    /// The attribute ties the runner name below to this class and to its two config types:
    /// PmCacheWriterConfig holds the job switches, and Sage100SystemConfig is what the readers use
    /// to open their connection.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(PmCacheWriterConfig), typeof(Velrilin.Attachments.Sage100.ConfigModels.Sage100SystemConfig))]
    public class PmCacheWriter : CacheWriterServiceWithDiffySupportV2<PmCacheWriterConfig,Velrilin.Attachments.Sage100.ConfigModels.Sage100SystemConfig>
    {
        internal const string ServiceRunnerName = "sage100/pm/2 Cache Writer";

        /// <summary>
        /// Kept only so GetChangeDetector can delegate to it for each object pointer.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public PmCacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,  IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext,httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            //Cost codes
            //------------------
            var dataObjectKeyCostCodes = "sage100/pm/2/cost_codes";
            // UploadObject falls back to false when Config, ApiConfig or CostCodes is null.
            // RegisterDataReader is called whatever the flag is, so the reader is registered even
            // when its upload is off.
            var cfgCostCodes = new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.CostCodes?.Enable ?? false };
            RegisterDataReader<CostCodesDataReader>(dataObjectKeyCostCodes, cfgCostCodes);

            //change orders
            //-------------------
            var dataObjectKeyChangeOrders = "sage100/pm/2/change_orders";
            var cfgChangeOrders = new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.ChangeOrders?.Enable ?? false };
            RegisterDataReader<change_orders.ChangeOrdersDataReader>(dataObjectKeyChangeOrders, cfgChangeOrders);

            //budgets
            //-------------------
            var dataObjectKeyBudgets = "sage100/pm/2/budgets";
            var cfgBudgets= new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.Budgets?.Enable ?? false };
            RegisterDataReader<budgets.BudgetsDataReader>(dataObjectKeyBudgets, cfgBudgets);

            //cost types
            //-------------------
            var dataObjectKeyCostTypes = "sage100/pm/2/cost_types";
            var cfgCostTypes = new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.CostTypes?.Enable ?? false };
            RegisterDataReader<cost_types.CostTypesDataReader>(dataObjectKeyCostTypes, cfgCostTypes);

            //subcontracts
            //-------------------
            var dataObjectKeySubcontracts = "sage100/pm/2/subcontracts";
            var cfgSubcontracts = new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.Subcontracts.Enable ?? false };
            RegisterDataReader<subcontracts.SubcontractsDataReader>(dataObjectKeySubcontracts, cfgSubcontracts);
        }

        /// <summary>
        /// Returns the provider's detector for the given pointer without caching it, so every call
        /// goes back to the provider.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

    }

    /// <summary>
    /// Job settings for the writer, with one nested section per data set, each holding a single
    /// Enable switch. Each Description names the source table or tables and the object key they
    /// feed; budgets draw on two tables, one for headers and one for lines.
    /// </summary>
    public class PmCacheWriterConfig: ConfigBase
    {
        public PmCacheWriterConfig()
        {
            // Creates every section, so a new config has non-null sections whose Enable values
            // default to false; a setter can still replace a section with null afterwards.
            this.ApiConfig = new Api() { CostCodes = new CostCodes(), ChangeOrders = new ChangeOrders(), Budgets = new Budgets(), CostTypes = new CostTypes(), Subcontracts = new Subcontracts() };
        }

        [Title("sage100/pm/2")]
        public Api ApiConfig { get; set; }

        public class CostCodes
        {
            [Description("cstcde -> sage100/pm/2/cost_codes")]
            public bool Enable { get; set; }
        }

        public class ChangeOrders
        {
            [Description("prmchg -> sage100/pm/2/change_orders")]
            public bool Enable { get; set; }
        }

        public class Budgets
        {
            [Description("budget, bdglin -> sage100/pm/2/budgets")]
            public bool Enable { get; set; }
        }

        public class CostTypes
        {
            [Description("csttyp -> sage100/pm/2/cost_types")]
            public bool Enable { get; set; }
        }

        public class Subcontracts
        {
            [Description("subcon -> sage100/pm/2/subcontracts")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// The five sections shown under the sage100/pm/2 title, one per registered data reader.
        /// </summary>
        public class Api
        {
            [Title("Cost Codes")]
            public CostCodes CostCodes { get; set; }
            [Title("Change Orders")]

            public ChangeOrders ChangeOrders { get; set; }
            [Title("Budgets")]
            public Budgets Budgets { get; set; }
            [Title("Cost Types")]
            public CostTypes CostTypes { get; set; }
            [Title("Subcontracts")]
            public Subcontracts Subcontracts { get; set; }
        }

    }
}
