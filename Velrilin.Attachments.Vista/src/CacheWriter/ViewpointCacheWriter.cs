/*
 * Builds the Viewpoint cache writer service, whose whole job happens in its constructor: each data
 * reader type is paired with its own section of Config and handed to the CacheWriterService base
 * class through RegisterDataCacheHandler. The base constructor receives the job context and
 * cancellation token and runs before this body, so everything it sets up already exists when
 * Config is read here. Readers are grouped by comment headings: payroll, accounts payable, job
 * cost, unassigned, headquarters, purchase orders, equipment and cost-to-complete. Several reader
 * names exist in more than one imported namespace, so those registrations spell out the full
 * namespace to pick the intended type.
 */
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.CIeSub;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.GL;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Threading;
using PrDepartmentDataReader = Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR.PrDepartmentDataReader;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// The display name here is the same text as ServiceRunnerName below. The two config types
    /// named here are also the generic arguments of the base class.
    /// </summary>
    [ServiceRunner("Viewpoint Cache Writer", typeof(ViewpointCacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointCacheWriter : CacheWriterService<ViewpointCacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Holds the same string as the ServiceRunner attribute argument above.
        /// </summary>
        private const string ServiceRunnerName = "Viewpoint Cache Writer";

        /// <summary>
        /// Only the job context and token go to the base. Every registration below reads from
        /// Config after the base constructor has finished.
        /// </summary>
        public ViewpointCacheWriter(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {           
            //payroll
            RegisterDataCacheHandler<RaceCodeDataReader>(Config.RaceCodeConfig);
            // This name resolves through the using alias at the top to the PR namespace's
            // PrDepartmentDataReader.
            RegisterDataCacheHandler<PrDepartmentDataReader>(Config.PrDepartmentConfig);       
            RegisterDataCacheHandler<EmployeeDataReader>(Config.EmployeeConfig);
            
            //AccountsPayable
            RegisterDataCacheHandler<VendorDataReader>(Config.VendorConfig);

            
            //JobCost
            RegisterDataCacheHandler<JcBatchDataReader>(Config.JcBatchConfig);
            RegisterDataCacheHandler<JcDepartmentDataReader>(Config.JcDepartmentConfig);
            RegisterDataCacheHandler<ContractMasterDataReader>(Config.ContractMasterConfig);
            // This is fully qualified because both the JC and EM namespaces are imported and each
            // has a CostTypeDataReader. An unqualified name would be ambiguous; the EM one is
            // registered further down.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC.CostTypeDataReader>(Config.CostTypeConfig);
            RegisterDataCacheHandler<PhaseMasterDataReader>(Config.PhaseMasterConfig);     
            RegisterDataCacheHandler<JobDataReader>(Config.JobConfig);
            RegisterDataCacheHandler<OriginalEstimateDataReader>(Config.OriginalEstimateConfig);
            RegisterDataCacheHandler<ProjectManagerDataReader>(Config.ProjectManagerConfig);
            RegisterDataCacheHandler<JobPhaseDataReader>(Config.JobPhaseConfig);
            
            //unassigned
            RegisterDataCacheHandler<PrBatchDataReader>(Config.PrBatchConfig);
            // The unassigned group mixes readers from the PR, AP and GL namespaces under one
            // heading.
            RegisterDataCacheHandler<ApBatchDataReader>(Config.ApBatchConfig);
            RegisterDataCacheHandler<TimecardEntryBatchDataReader>(Config.TimecardEntryBatchConfig);
            // The reader and config names differ here: the AP invoice batch entry reader is driven
            // by TransactionEntryConfig.
            RegisterDataCacheHandler<ApInvoiceBatchEntryReader>(Config.TransactionEntryConfig);
            RegisterDataCacheHandler<ApInvoiceDataReader>(Config.InvoiceConfig);
            RegisterDataCacheHandler<TimecardEntryDataReader>(Config.TimecardEntryConfig);
            RegisterDataCacheHandler<EarningCodeDataReader>(Config.EarningCodeConfig);
            RegisterDataCacheHandler<CraftClassDataReader>(Config.CraftClassConfig);
            RegisterDataCacheHandler<ChartOfAccountsDataReader>(Config.ChartOfAccountConfig);
            RegisterDataCacheHandler<AccountPartsDataReader>(Config.AccountPartsConfig);
            RegisterDataCacheHandler<AccountInstancesDataReader>(Config.AccountInstancesConfig);
            // CompanyParametersDataReader exists in the GL, HQ, PR and EM namespaces, which are
            // all imported. Each registration of it is therefore fully qualified, and each one
            // takes its own module's config section.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.GL.CompanyParametersDataReader>(Config.GlCompanyParametersConfig);
            //headquarters
            RegisterDataCacheHandler<HQReviewerDataReader>(Config.HqReviewerConfig);
            RegisterDataCacheHandler<HQInsuranceCodesDataReader>(Config.HqInsuranceCodesConfig);
            RegisterDataCacheHandler<HQProjectStatusCodeDataReader>(Config.HQProjectStatusCodeConfig);
            // The HQ variant of the company parameters reader is paired with
            // HqCompanyParametersConfig.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ.CompanyParametersDataReader>(Config.HqCompanyParametersConfig);
            RegisterDataCacheHandler<FrequencyDataReader>(Config.HqFrequencyConfig);
            RegisterDataCacheHandler<TaxCodeDataReader>(Config.HqTaxCodesConfig);
            RegisterDataCacheHandler<EarnTypeDataReader>(Config.HqEarnTypeConfig);
            RegisterDataCacheHandler<SmsaCodesDataReader>(Config.SmsaCodesConfig);
            RegisterDataCacheHandler<StandardNotesDataReader>(Config.StandardNotesConfig);
            RegisterDataCacheHandler<UnitOfMeasureDataReader>(Config.UnitOfMeasureConfig);
            RegisterDataCacheHandler<ComplianceGroupsReader>(Config.ComplianceGroupsConfig);
            RegisterDataCacheHandler<ContactDataReader>(Config.HqContactConfig);
            RegisterDataCacheHandler<HoldCodesDataReader>(Config.HoldCodesConfig);
            RegisterDataCacheHandler<HqGroupDataReader>(Config.HqGroupConfig);
            RegisterDataCacheHandler<ReasonCodeDataReader>(Config.HqReasonCodeConfig);
            RegisterDataCacheHandler<ReviewerGroupDataReader>(Config.HqReviewerGroupConfig);
            RegisterDataCacheHandler<RoleDataReader>(Config.HqRoleConfig);
            // The PR company parameters reader sits under the headquarters heading but uses the
            // PR-specific config section.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR.CompanyParametersDataReader>(Config.PrCompanyParametersConfig);
            RegisterDataCacheHandler<ContactDataReader>(Config.HqContactConfig);
            RegisterDataCacheHandler<CountryDataReader>(Config.HqCountryConfig);
            RegisterDataCacheHandler<BatchDataReader>(Config.HqBatchControlConfig);
            RegisterDataCacheHandler<LiabilityTypesDataReader>(Config.LiabilityTypesConfig);
            RegisterDataCacheHandler<MaterialCategoriesDataReader>(Config.MaterialCategoriesConfig);
            RegisterDataCacheHandler<PaymentTermsDataReader>(Config.PaymentTermsConfig);
            RegisterDataCacheHandler<ComplianceCodesDataReader>(Config.ComplianceCodesConfig);
            //PurchaseOrders
            RegisterDataCacheHandler<PurchaseOrderBatchEntryDataReader>(Config.PurchaseOrderEntryConfig);
            RegisterDataCacheHandler<PoBatchDataReader>(Config.PoBatchConfig);
            RegisterDataCacheHandler<PurchaseOrderDataReader>(Config.PurchaseOrderConfig);
            //equipment
            RegisterDataCacheHandler<EquipmentDataReader>(Config.EmEquipmentConfig);
            // The EM company parameters reader, qualified for the same reason as the GL, HQ and PR
            // ones.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM.CompanyParametersDataReader>(Config.EmCompanyParametersConfig);
            RegisterDataCacheHandler<CategoriesDataReader>(Config.CategoriesConfig);
            RegisterDataCacheHandler<DepartmentsDataReader>(Config.EmDepartmentsConfig);
            // This is the EM counterpart of the JC cost type reader registered above, paired with
            // its own EmCostTypeConfig.
            RegisterDataCacheHandler<Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM.CostTypeDataReader>(Config.EmCostTypeConfig);
            RegisterDataCacheHandler<CostCodeDataReader>(Config.CostCodeConfig);
            //cost-to-complete
            RegisterDataCacheHandler<CostToCompleteDataReader>(Config.CostToCompleteConfig);
        }
    }
}
