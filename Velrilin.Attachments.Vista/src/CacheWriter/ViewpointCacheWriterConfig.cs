/*
 * Holds a flat set of per-object settings for a cache writer, with one property per data set.
 * Nearly all of them are of type CacheWriterObjectConfig, and JobPhaseConfig instead uses a
 * job-phase data reader config. The entries sit side by side rather than being grouped into module
 * objects as in the settings class beside it. The class has no logic or defaults of its own, and
 * every property starts null after construction, so code reading them has to handle entries that
 * were never assigned.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

using Dapper;
using System.Data.SqlClient;

using Autofac;
using PriviNia.Core.Tools;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// Derives from CacheWriterConfig, so it can be used wherever that base type is expected; it
    /// adds only the object entries below.
    /// </summary>
    public class ViewpointCacheWriterConfig : CacheWriterConfig
    {
        /// <summary>
        /// Each entry is independent: setting one does not touch another, and a null entry only
        /// tells that nothing was assigned for that data set.
        /// </summary>
        public CacheWriterObjectConfig JobConfig { get; set; }
        public CacheWriterObjectConfig EmployeeConfig { get; set; }
        public CacheWriterObjectConfig RaceCodeConfig { get; set; }
        public CacheWriterObjectConfig CostTypeConfig { get; set; }
        public CacheWriterObjectConfig ContractMasterConfig { get; set; }
        public CacheWriterObjectConfig JcBatchConfig { get; set; }
        public CacheWriterObjectConfig PrDepartmentConfig { get; set; }
        public CacheWriterObjectConfig JcDepartmentConfig { get; set; }
        public CacheWriterObjectConfig PhaseMasterConfig { get; set; }
        public CacheWriterObjectConfig VendorConfig { get; set; }
        public CacheWriterObjectConfig OriginalEstimateConfig { get; set; }
        public CacheWriterObjectConfig PrBatchConfig { get; set; }
        public CacheWriterObjectConfig TimecardEntryBatchConfig { get; set; }
        public CacheWriterObjectConfig TransactionEntryConfig { get; set; }
        public CacheWriterObjectConfig InvoiceConfig { get; set; }
        public CacheWriterObjectConfig ApBatchConfig { get; set; }
        public CacheWriterObjectConfig TimecardEntryConfig { get; set; }
        public CacheWriterObjectConfig EarningCodeConfig { get; set; }
        public CacheWriterObjectConfig CraftClassConfig { get; set; }
        public CacheWriterObjectConfig ChartOfAccountConfig { get; set; }
        public CacheWriterObjectConfig AccountPartsConfig { get; set; }
        public CacheWriterObjectConfig AccountInstancesConfig { get; set; }
        public CacheWriterObjectConfig HqReviewerConfig { get; set; }
        public CacheWriterObjectConfig ProjectManagerConfig { get; set; }
        /// <summary>
        /// This is the only entry with its own reader-specific type rather than the shared object
        /// config, so job-phase options live in that type and not in CacheWriterObjectConfig.
        /// </summary>
        public DataReaders.JC.JobPhaseDataReaderConfig JobPhaseConfig { get; set; }
        public CacheWriterObjectConfig HqFrequencyConfig { get; set; }
        public CacheWriterObjectConfig HqBatchControlConfig { get; set; }
        public CacheWriterObjectConfig HQProjectStatusCodeConfig { get; set; }
        public CacheWriterObjectConfig HqInsuranceCodesConfig { get; set; }
        public CacheWriterObjectConfig HqCompanyParametersConfig { get; set; }
        public CacheWriterObjectConfig HqCountryConfig { get; set; }
        public CacheWriterObjectConfig HqTaxCodesConfig { get; set; }
        public CacheWriterObjectConfig HqEarnTypeConfig { get; set; }
        public CacheWriterObjectConfig HqReasonCodeConfig { get; set; }
        public CacheWriterObjectConfig HqReviewerGroupConfig { get; set; }
        public CacheWriterObjectConfig HqRoleConfig { get; set; }
        public CacheWriterObjectConfig SmsaCodesConfig { get; set; }
        public CacheWriterObjectConfig StandardNotesConfig { get; set; }
        public CacheWriterObjectConfig UnitOfMeasureConfig { get; set; }
        public CacheWriterObjectConfig ComplianceGroupsConfig { get; set; }
        public CacheWriterObjectConfig HqContactConfig { get; set; }
        public CacheWriterObjectConfig HoldCodesConfig { get; set; }
        public CacheWriterObjectConfig HqGroupConfig { get; set; }
        public CacheWriterObjectConfig PrCompanyParametersConfig { get; set; }
        public CacheWriterObjectConfig LiabilityTypesConfig { get; set; }
        public CacheWriterObjectConfig MaterialCategoriesConfig { get; set; }
        public CacheWriterObjectConfig PaymentTermsConfig { get; set; }
        public CacheWriterObjectConfig ComplianceCodesConfig { get; set; }

        /// <summary>
        /// It sits apart from the other GL-related entries above but has the same type, and the
        /// class treats it like the rest.
        /// </summary>
        public CacheWriterObjectConfig GlCompanyParametersConfig { get; set; }

        // po stuff
        public CacheWriterObjectConfig PurchaseOrderEntryConfig { get; set; }
        /// <summary>
        /// Purchase order entries, PO batches and purchase orders are three separate settings, so
        /// each can be assigned without the others.
        /// </summary>
        public CacheWriterObjectConfig PoBatchConfig { get; set; }
        public CacheWriterObjectConfig PurchaseOrderConfig { get; set; }

        // em stuff
        public CacheWriterObjectConfig EmEquipmentConfig { get; set; }
        public CacheWriterObjectConfig EmCompanyParametersConfig { get; set; }
        public CacheWriterObjectConfig CategoriesConfig { get; set; }
        public CacheWriterObjectConfig EmDepartmentsConfig { get; set; }
        public CacheWriterObjectConfig EmCostTypeConfig { get; set; }
        public CacheWriterObjectConfig CostCodeConfig { get; set; }
        public CacheWriterObjectConfig CostToCompleteConfig { get; set; }

        /// <summary>
        /// The constructor sets nothing, so every CacheWriterObjectConfig entry and the job-phase
        /// config stay null until assigned.
        /// </summary>
        public ViewpointCacheWriterConfig()
        {
        }
    }
}
