/*
 * Builds the second Viewpoint cache writer, which registers each data reader under a path string
 * shaped like "Viewpoint/<module>/1/<object>" together with an upload flag from that module's
 * config section. The private RegisterDataReader overload wraps a nullable flag into a
 * CacheWriterObjectConfig and passes it to the base class's registration method. A missing flag,
 * or a missing module section, therefore turns into UploadObject = false instead of an exception.
 * The base CacheWriterServiceWithDiffySupportV2 receives the job context, HTTP client factory,
 * logger and cancellation token. Whenever the base asks for a change detector, GetChangeDetector
 * hands the request to the injected provider, which is stored in the only field this class
 * declares.
 */
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR;
using CreditNotesDataReader = Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR.CreditNotesDataReader;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.CIeSub;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.GL;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Velrilin.Attachments.Vista.ConfigModels;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Partners;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using CompanyParametersDataReader = Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ.CompanyParametersDataReader;
using InvoiceDataReader = Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR.InvoiceDataReader;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// The attribute's display name is the same text as ServiceRunnerName. Its config types match
    /// the base class's generic arguments.
    /// </summary>
    [ServiceRunner("Viewpoint Cache Writer V2", typeof(ViewpointCacheWriterV2Config), typeof(ViewpointSystemConfig))]
    public class ViewpointCacheWriterV2 : CacheWriterServiceWithDiffySupportV2<ViewpointCacheWriterV2Config, ViewpointSystemConfig>
    {
        /// <summary>
        /// Set once in the constructor and read only by GetChangeDetector, so the provider decides
        /// which detector each data object gets.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// The constant is internal, so other code in this assembly can use the runner name without
        /// repeating the literal.
        /// </summary>
        internal const string ServiceRunnerName = "Viewpoint Cache Writer V2";

        /// <summary>
        /// The change detector provider is the one dependency kept in this class; all other
        /// dependencies go straight to the base constructor.
        /// </summary>
        public ViewpointCacheWriterV2(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // The field is assigned before any reader is registered.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            #region AccountsPayable Data Readers

            // If ApModuleConfig is null, each apConfig?.X below yields null. The overload then
            // maps null to false, so every AP reader is registered with uploads turned off.
            var apConfig = Config.ApModuleConfig;
            // The path literal is the key for this reader. For example,
            // "Viewpoint/ap/1/trans_entry_batch" gives module "ap" and object "trans_entry_batch".
            RegisterDataReader<ApBatchDataReader>("Viewpoint/ap/1/trans_entry_batch", apConfig?.UploadApInvoiceBatchControls);
            RegisterDataReader<VendorDataReader>("Viewpoint/ap/1/vendor", apConfig?.UploadVendors);
            RegisterDataReader<ApInvoiceBatchEntryReader>("Viewpoint/ap/1/transactionentry", apConfig?.UploadApInvoiceBatches);
            RegisterDataReader<ApInvoiceDataReader>("Viewpoint/ap/1/invoice", apConfig?.UploadApInvoices);

            #endregion

            #region JobCost
            var jcConfig = Config.JcModuleConfig;
            RegisterDataReader<JcBatchDataReader>("Viewpoint/jc/1/batch", jcConfig?.UploadJobCostBatches);
            RegisterDataReader<JobDataReader>("Viewpoint/jc/1/jobmaster", jcConfig?.UploadJobs);
            RegisterDataReader<ContractMasterDataReader>("Viewpoint/jc/1/contractmaster", jcConfig?.UploadContractMasters);
            RegisterDataReader<JcDepartmentDataReader>("Viewpoint/jc/1/department", jcConfig?.UploadDepartments);
            // DataReaders.JC resolves relative to the enclosing
            // Velrilin.Attachments.Vista.CacheWriter namespace. It picks the JC CostTypeDataReader
            // over the EM one.
            RegisterDataReader<DataReaders.JC.CostTypeDataReader>("Viewpoint/jc/1/costtype", jcConfig?.UploadCostTypes);
            RegisterDataReader<PhaseMasterDataReader>("Viewpoint/jc/1/phasemaster", jcConfig?.UploadPhaseMasters);
            RegisterDataReader<OriginalEstimateDataReader>("Viewpoint/jc/1/originalestimates", jcConfig?.UploadOriginalEstimates);
            RegisterDataReader<ProjectManagerDataReader>("Viewpoint/jc/1/project_manager", jcConfig?.UploadProjectManagers);
            // This argument is a property named like a config rather than an Upload flag.
            // Depending on its type, the call binds either to the bool? overload below or directly
            // to the base overload that takes a CacheWriterObjectConfig.
            RegisterDataReader<JobPhaseDataReader>("Viewpoint/jc/1/job_phase", jcConfig?.JobPhaseConfig);
            #endregion

            #region Payroll
            var prConfig = Config.PrModuleConfig;
            RegisterDataReader<PrBatchDataReader>("Viewpoint/pr/1/batch", prConfig?.UploadPayrollBatches);
            // The qualifier is needed because the bare name CompanyParametersDataReader is aliased
            // to the HQ reader at the top of the file.
            RegisterDataReader<DataReaders.PR.CompanyParametersDataReader>("Viewpoint/pr/1/companyparameters", prConfig?.UploadCompanyParameters);
            RegisterDataReader<TimecardEntryBatchDataReader>("Viewpoint/pr/1/timecardEntryBatch", prConfig?.UploadTimecardBatchEntries);
            // Like JobPhaseConfig, this argument is named as a config and not as an Upload flag.
            // Which overload handles it depends on its type.
            RegisterDataReader<TimecardEntryDataReader>("Viewpoint/pr/1/timecardentry", prConfig?.TimecardEntryConfig);
            RegisterDataReader<EarningCodeDataReader>("Viewpoint/pr/1/earningcode", prConfig?.UploadEarningCodes);
            RegisterDataReader<CraftClassDataReader>("Viewpoint/pr/1/craftmaster", prConfig?.UploadCraftClasses);
            RegisterDataReader<RaceCodeDataReader>("Viewpoint/pr/1/racecode", prConfig?.UploadRaceCodes);
            RegisterDataReader<PrDepartmentDataReader>("Viewpoint/pr/1/departmentmaster", prConfig?.UploadDepartments);
            RegisterDataReader<EmployeeDataReader>("Viewpoint/pr/1/employee", prConfig?.UploadEmployees);
            #endregion

            #region General Ledger

            var glConfig = Config.GlModuleConfig;

            RegisterDataReader<ChartOfAccountsDataReader>("Viewpoint/gl/1/chartofaccounts", glConfig?.UploadChartOfAccounts);
            RegisterDataReader<AccountPartsDataReader>("Viewpoint/gl/1/accountparts", glConfig?.UploadAccountParts);
            RegisterDataReader<AccountInstancesDataReader>("Viewpoint/gl/1/accountinstances", glConfig?.UploadAccountInstances);
            RegisterDataReader<DataReaders.GL.CompanyParametersDataReader>("Viewpoint/gl/1/companyparameters", glConfig?.UploadCompanyParameters);

            #endregion

            #region Headquarters

            var hqConfig = Config.HqModuleConfig;

            RegisterDataReader<HQReviewerDataReader>("Viewpoint/hq/1/reviewer", hqConfig?.UploadReviewers);
            RegisterDataReader<HQInsuranceCodesDataReader>("Viewpoint/hq/1/insurancecodes",hqConfig?.UploadInsuranceCodes);
            RegisterDataReader<HQProjectStatusCodeDataReader>("Viewpoint/hq/1/projectstatuscode",hqConfig?.UploadProjectStatusCodes);
            // With no qualifier, this name resolves through the file's alias to the HQ company
            // parameters reader. It is gated by UploadCompanies.
            RegisterDataReader<CompanyParametersDataReader>("Viewpoint/hq/1/companyparameters",hqConfig?.UploadCompanies);
            RegisterDataReader<FrequencyDataReader>("Viewpoint/hq/1/frequency",hqConfig?.UploadFrequencies);
            RegisterDataReader<TaxCodeDataReader>("Viewpoint/hq/1/taxcode",hqConfig?.UploadTaxCodes);
            RegisterDataReader<EarnTypeDataReader>("Viewpoint/hq/1/earntype",hqConfig?.UploadEarnTypes);
            RegisterDataReader<SmsaCodesDataReader>("Viewpoint/hq/1/smsacode",hqConfig?.UploadSmsaCodes);
            RegisterDataReader<StandardNotesDataReader>("Viewpoint/hq/1/standardnote",hqConfig?.UploadStandardNotes);
            RegisterDataReader<UnitOfMeasureDataReader>("Viewpoint/hq/1/uom",hqConfig?.UploadUnitsOfMeasure);
            RegisterDataReader<ComplianceGroupsReader>("Viewpoint/hq/1/compliancegroups",hqConfig?.UploadComplianceGroups);
            RegisterDataReader<ContactDataReader>("Viewpoint/hq/1/contact",hqConfig?.UploadContacts);
            RegisterDataReader<HoldCodesDataReader>("Viewpoint/hq/1/holdcode",hqConfig?.UploadHoldCodes);
            RegisterDataReader<HqGroupDataReader>("Viewpoint/hq/1/group",hqConfig?.UploadGroups);
            RegisterDataReader<ReasonCodeDataReader>("Viewpoint/hq/1/reasoncode",hqConfig?.UploadReasonCodes);
            RegisterDataReader<ReviewerGroupDataReader>("Viewpoint/hq/1/reviewergroup",hqConfig?.UploadReviewerGroups);
            RegisterDataReader<RoleDataReader>("Viewpoint/hq/1/role",hqConfig?.UploadRoles);
            RegisterDataReader<CountryDataReader>("Viewpoint/hq/1/country",hqConfig?.UploadCountries);
            RegisterDataReader<BatchDataReader>("Viewpoint/hq/1/batchcontrol",hqConfig?.UploadBatchControls);
            RegisterDataReader<LiabilityTypesDataReader>("Viewpoint/hq/1/liabilitytype",hqConfig?.UploadLiabilityTypes);
            RegisterDataReader<MaterialCategoriesDataReader>("Viewpoint/hq/1/materialcategory", hqConfig?.UploadMaterialCategories);
            RegisterDataReader<PaymentTermsDataReader>("Viewpoint/hq/1/paymentterms", hqConfig?.UploadPaymentTerms);
            RegisterDataReader<ComplianceCodesDataReader>("Viewpoint/hq/1/compliancecodes", hqConfig?.UploadComplianceCodes);


            #endregion

            #region PurchaseOrders

            // From here on, Config itself is read with ?., so a null Config gives null module
            // sections, which then give false flags.
            var poConfig = Config?.PoModuleConfig;

            RegisterDataReader<PurchaseOrderBatchEntryDataReader>("Viewpoint/po/1/po_batch_entries",poConfig?.UploadPurchaseOrderBatchEntries);
            RegisterDataReader<PoBatchDataReader>("Viewpoint/po/1/po_batch", poConfig?.UploadPurchaseOrderBatches);
            RegisterDataReader<PurchaseOrderDataReader>("Viewpoint/po/1/purchase_orders", poConfig?.UploadPurchaseOrders);
            #endregion

            #region Equipment

            var emConfig = Config?.EmModuleConfig;

            RegisterDataReader<EquipmentDataReader>("Viewpoint/em/1/equipment", emConfig?.UploadEquipment);
            // The EM company parameters reader uses an underscored path segment,
            // "company_parameters", whereas the GL, HQ and PR paths use "companyparameters".
            RegisterDataReader<DataReaders.EM.CompanyParametersDataReader>("Viewpoint/em/1/company_parameters", emConfig?.UploadCompanyParameters);
            RegisterDataReader<CategoriesDataReader>("Viewpoint/em/1/categories", emConfig?.UploadEquipmentCategories);
            RegisterDataReader<DepartmentsDataReader>("Viewpoint/em/1/departments", emConfig?.UploadDepartments);
            RegisterDataReader<DataReaders.EM.CostTypeDataReader>("Viewpoint/em/1/cost_type", emConfig?.UploadCostTypes);
            RegisterDataReader<CostCodeDataReader>("Viewpoint/em/1/cost_codes", emConfig?.UploadCostCodes);

            #endregion

            #region Account Receivable 

            // AR readers follow the same null-to-false rule: with no ArModuleConfig, all five
            // register with UploadObject set to false.
            var arConfig = Config?.ArModuleConfig;

            RegisterDataReader<CustomerDataReader>("Viewpoint/ar/1/customer", arConfig?.UploadCustomers);

            RegisterDataReader<ReceivableTypesDataReader>("Viewpoint/ar/1/receivable_types", arConfig?.UploadReceivableTypes);

            RegisterDataReader<DistributionCodeDataReader>("Viewpoint/ar/1/distribution_codes", arConfig?.UploadDistributionCodes);

            // This is fully qualified even though the CreditNotesDataReader alias already points
            // at the same AR type.
            RegisterDataReader<Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR.CreditNotesDataReader>("Viewpoint/ar/1/credit_notes", arConfig?.UploadCreditNotes);

            // InvoiceDataReader resolves through its alias to the AR namespace. The AP invoice
            // reader is registered above as ApInvoiceDataReader.
            RegisterDataReader<InvoiceDataReader>("Viewpoint/ar/1/invoices", arConfig?.UploadArInvoices);

            #endregion

            // The cost-to-complete reader comes from the CIeSub namespace and is registered under
            // a "ciesub" path. Its upload flag, however, is read from the JC module config, so
            // disabling or leaving out JC uploads also turns it off.
            RegisterDataReader<CostToCompleteDataReader>("Viewpoint/ciesub/1/costtocomplete", jcConfig?.UploadCostToCompletes);
        }
        /// <summary>
        /// Turns a nullable flag into the object config the base registration expects. For example,
        /// true gives UploadObject true, while false and null both give false.
        /// </summary>
        private void RegisterDataReader<TDataReader>(string dataObjectPath, bool? shouldUpload) where TDataReader : IDataReader
        {
            RegisterDataReader<TDataReader>(dataObjectPath, new CacheWriterObjectConfig
            {
                UploadObject = shouldUpload ?? false
            });
        }

        /// <summary>
        /// The base passes in a data object pointer. The detector returned is whatever the provider
        /// yields for that pointer, with no caching or checks here.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }


}
