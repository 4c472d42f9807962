/*
 * Registers nine Viewpoint subcontract (SL) objects with the cache-writer base service, each under
 * its object pointer and with a config built from a per-object enable switch. The Subcontracts
 * section also carries a MthClosed filter, which the subcontract, change order and compliance
 * readers all receive. Change orders upload only when Subcontracts is enabled as well. A helper
 * type, CompanyConfigSquashed, flattens an array of Hqco rows into their company numbers and the
 * distinct non-null group numbers across them. Change detectors come per pointer from an injected
 * provider.
 */
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// Holds int arrays summarizing a set of Hqco rows, one array per Hqco column; From fills every
    /// property.
    /// </summary>
    public class CompanyConfigSquashed
    {
        /// <summary>
        /// One entry per input row, in input order; unlike the group arrays, duplicates are kept,
        /// and there are no nulls to drop because HQCo is a plain int.
        /// </summary>
        public int[] Companies { get; set; }

        /// <summary>
        /// Each group array holds the distinct non-null values of one Hqco column, in order of
        /// first appearance.
        /// </summary>
        public int[] CustomerGroups { get; set; }
        public int[] VendorGroups { get; set; }
        public int[] PhaseGroups { get; set; }

        public int[] MaterialGroups { get; set; }
        public int[] ContactGroups { get; set; }
        public int[] TaxGroups { get; set; }
        public int[] ShopGroups { get; set; }
        public int[] EMGroups { get; set; }

        /// <summary>
        /// Walks hqcos once per property, nine passes in all. An empty array gives nine empty
        /// arrays, and a null array makes Select throw ArgumentNullException. Example: rows with
        /// HQCo 1, 2, 3 and CustGroup 1, null, 1 give Companies [1, 2, 3] and CustomerGroups [1].
        /// </summary>
        public static CompanyConfigSquashed From(Hqco[] hqcos)
        {
            return new CompanyConfigSquashed
            {
                Companies = hqcos.Select(x => x.HQCo).ToArray(),
                CustomerGroups = ExtractProperty(hqcos.Select(x => x.CustGroup)),
                VendorGroups = ExtractProperty(hqcos.Select(x => x.VendorGroup)),
                PhaseGroups = ExtractProperty(hqcos.Select(x => x.PhaseGroup)),
                MaterialGroups = ExtractProperty(hqcos.Select(x => x.MatlGroup)),
                ContactGroups = ExtractProperty(hqcos.Select(x => x.ContactGroup)),
                TaxGroups = ExtractProperty(hqcos.Select(x => x.TaxGroup)),
                ShopGroups = ExtractProperty(hqcos.Select(x => x.ShopGroup)),
                EMGroups = ExtractProperty(hqcos.Select(x => x.EMGroup))
            };
        }

        /// <summary>
        /// Drops nulls before Distinct, so a column that is null on every row yields an empty array
        /// rather than a default value. Distinct keeps the first occurrence of each value: 4, null,
        /// 2, 4 becomes [4, 2].
        /// </summary>
        private static int[] ExtractProperty(IEnumerable<int?> groups)
        {
            return groups.Where(x => x.HasValue).Select(x => x.Value).Distinct().ToArray();
        }
    }

    /// <summary>
    /// Schema for the SL writer's settings; each nested class is one object's section under
    /// ApiConfig and feeds one reader registration in the constructor.
    /// </summary>
    public class ViewpointSL1CacheWriterConfig : PriviNia.Core.SystemInterface.CacheWriterConfig
    {
        [Title("Viewpoint/sl/1")]
        public Api ApiConfig { get; set; }

        public class Addons
        {
            [Description("SLAD -> Viewpoint/sl/1/addons")]
            public bool Enable { get; set; }
        }

        public class ChangeOrderBatches
        {
            [Description("HQCO for 'SL Change' -> Viewpoint/sl/1/change_order_batches")]
            public bool Enable { get; set; }
        }

        public class ChangeOrderBatchEntries
        {
            [Description("SLCB -> Viewpoint/sl/1/co_batch_entries")]
            public bool Enable { get; set; }
        }

        public class ChangeOrders
        {
            [Description("SLCD -> Viewpoint/sl/1/change_orders.  Note: You must also enable Subcontracts and optionally provide the MthClosed filter")]
            public bool Enable { get; set; }
        }

        public class CompanyParameters
        {
            [Description("SLAD -> Viewpoint/sl/1/company_parameters")]
            public bool Enable { get; set; }
        }

        public class Compliances
        {
            [Description("SLCT -> Viewpoint/sl/1/compliances.  Note: You must also enable Subcontracts and optionally provide the MthClosed filter")]
            public bool Enable { get; set; }
        }

        public class SubcontractBatches
        {
            [Description("HQCO for 'SL Entry' -> Viewpoint/sl/1/subcontract_batches")]
            public bool Enable { get; set; }
        }

        public class SubcontractBatcheEntries
        {
            [Description("SLHB, SLIB, and SLInExclusionsBatch -> Viewpoint/sl/1/sl_batch_entries")]
            public bool Enable { get; set; }
        }

        public class Subcontracts
        {
            [Description("SLHD, SLIT, and SLInExclusions -> Viewpoint/ar/1/subcontracts")]
            public bool Enable { get; set; }

            /// <summary>
            /// Left as text and handed unparsed to the subcontract, change order and compliance
            /// readers; how a blank or null value is treated is up to those readers.
            /// </summary>
            [Description("Subcontract Filter - Enter the Oldest Subcontract MthClosed value to populate in the System Interface Cache.  Ex 2018-01-01.  Subcontracts that have a null MthClosed will always be included.  If this setting is left blank then all subcontracts will be included.")]
            public string MthClosed { get; set; }
        }

        public class Api
        {
            [Title("Addons")]
            public Addons Addons { get; set; }

            [Title("Change Order Batches")]
            public ChangeOrderBatches ChangeOrderBatches { get; set; }

            [Title("Change Order Batch Entries")]
            public ChangeOrderBatchEntries ChangeOrderBatchEntries { get; set; }

            [Title("Change Orders")]
            public ChangeOrders ChangeOrders { get; set; }

            [Title("Company Parameters")]
            public CompanyParameters CompanyParameters { get; set; }

            [Title("Compliances")]
            public Compliances Compliances { get; set; }

            [Title("Subcontract Batches")]
            public SubcontractBatches SubcontractBatches { get; set; }

            [Title("Subcontract Batch Entries")]
            public SubcontractBatcheEntries SubcontractBatchEntries { get; set; }

            [Title("Subcontracts")]
            public Subcontracts Subcontracts { get; set; }
        }
    }

    /// <summary>
    /// Binds the runner name, this schema and the shared Viewpoint system config, matching the base
    /// class's two generic arguments.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(ViewpointSL1CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointSL1CacheWriter : CacheWriterServiceWithDiffySupportV2<ViewpointSL1CacheWriterConfig, ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        internal const string ServiceRunnerName = "Viewpoint/sl/1 Cache Writer";

        /// <summary>
        /// Config is read right after the base constructor returns; a null ApiConfig or a null
        /// section throws NullReferenceException while readers are being registered.
        /// </summary>
        public ViewpointSL1CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,
            ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // A disabled object is still registered, only with UploadObject false.
            RegisterDataReader<AddonsDataReader>("Viewpoint/sl/1/addons",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.Addons.Enable
               });

            RegisterDataReader<ChangeOrderBatchesDataReader>("Viewpoint/sl/1/change_order_batches",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.ChangeOrderBatches.Enable
               });

            RegisterDataReader<ChangeOrderBatchEntriesDataReader>("Viewpoint/sl/1/co_batch_entries",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.ChangeOrderBatchEntries.Enable
               });

            // Upload needs both switches: ChangeOrders true with Subcontracts false gives
            // UploadObject false. The filter always comes from the Subcontracts section, since
            // change orders have no filter setting of their own.
            RegisterDataReader<ChangeOrdersDataReader>("Viewpoint/sl/1/change_orders",
               new ChangeOrdersDataReaderConfig
               {
                   UploadObject = Config.ApiConfig.ChangeOrders.Enable && Config.ApiConfig.Subcontracts.Enable,
                   SubcontractMthClosedFilter = Config.ApiConfig.Subcontracts.MthClosed
               });

            RegisterDataReader<CompanyParametersDataReader>("Viewpoint/sl/1/company_parameters",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.CompanyParameters.Enable
               });

            // Unlike change orders, the upload switch here is Compliances.Enable alone, while the
            // MthClosed filter is still taken from Subcontracts.
            RegisterDataReader<CompliancesDataReader>("Viewpoint/sl/1/compliances",
               new CompliancesDataReaderConfig
               {
                   UploadObject = Config.ApiConfig.Compliances.Enable,
                   SubcontractMthClosedFilter = Config.ApiConfig.Subcontracts.MthClosed
               });

            RegisterDataReader<SubcontractBatchesDataReader>("Viewpoint/sl/1/subcontract_batches",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.SubcontractBatches.Enable
               });

            RegisterDataReader<SubcontractBatchEntriesDataReader>("Viewpoint/sl/1/sl_batch_entries",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config.ApiConfig.SubcontractBatchEntries.Enable
               });

            // The same MthClosed string reaches this reader as MthClosedFilter, so changing it
            // also changes what the change order and compliance readers receive.
            RegisterDataReader<SubcontractsDataReader>("Viewpoint/sl/1/subcontracts",
               new SubcontractsDataReaderConfig
               {
                   UploadObject = Config.ApiConfig.Subcontracts.Enable,
                   MthClosedFilter = Config.ApiConfig.Subcontracts.MthClosed
               });
        }

        /// <summary>
        /// Returns the injected provider's detector for the given pointer; no lookup or fallback
        /// happens in this class.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
