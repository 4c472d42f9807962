/*
 * Gathers the settings for the Viewpoint conformed synchronizer, one property per sync.
 * ConfigurationFor attributes tie each property to the sync types it governs, and Title and
 * Description attributes give the text shown for each setting. Most properties use the plain
 * SyncOptions type, while some syncs have a specialized options type. Three properties each govern
 * two syncs, JobCostSyncOptions has no ConfigurationFor attribute, and NumberSeparator is a plain
 * string rather than sync options.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed.AttachmentSyncs;

namespace PriviNia.Partners.Selrotix.ConfigModels.ConformedSync
{
    public class ViewpointConformedSynchronizerConfig : ConfigBase
    {
        [ConfigurationFor(typeof(CustomerToCustomer))]
        [Title("Options for syncing Customers to other systems")]
        public SyncOptions CustomerToCustomerSyncOptions { get; set; }

        [ConfigurationFor(typeof(CostTypeToConformedCostType))]
        [Title("Options for syncing Cost Types to other systems")]
        public SyncOptions CostTypeSyncOptions { get; set; }

        [ConfigurationFor(typeof(JobToCostCenter))]
        [Title("Options for syncing Jobs to other systems as CostCenters")]
        public SyncOptions JobToCostCenterSyncOptions { get; set; }

        /// <summary>
        /// Uses its own JobToProjectSyncOptions type, unlike the other job syncs, which share the
        /// plain SyncOptions type.
        /// </summary>
        [ConfigurationFor(typeof(JobToProject))]
        [Title("Options for syncing Jobs to other systems as Projects")]
        public JobToProjectSyncOptions JobToProjectSyncOptions { get; set; }

        /// <summary>
        /// One options object governs both the master contract sync and the contract item sync, so
        /// the two cannot be set differently.
        /// </summary>
        [ConfigurationFor(typeof(MasterContractToConformedContract))]
        [ConfigurationFor(typeof(ContractItemToConformedContractItem))]
        [Title("Options for syncing Master Contracts to other systems as Contracts")]
        public SyncOptions MasterContractSyncOptions { get; set; }

        [ConfigurationFor(typeof(JobToLocation))]
        [Title("Options for syncing Jobs to other systems as Locations")]
        public SyncOptions JobToLocationSyncOptions { get; set; }

        [ConfigurationFor(typeof(EmployeeToEmployee))]
        [Title("Options for syncing Employees to other systems")]
        public SyncOptions EmployeeToEmployeeSyncOptions { get; set; }

        /// <summary>
        /// Conforms PrEmployees but hides everything else in Conformed Employee except for + PrCalendarGroupName field.
        /// Conformed Employee is the Source of Truth of employees in this case instead of Viewpoint PrEmployee.
        /// </summary>
        [ConfigurationFor(typeof(PrEmployeeToEmployee))]
        [Title("Options for syncing Payroll Employees to other systems")]
        [Description("If both regular and Payroll Employee syncs are selected regular sync will run and payroll will not.")]
        public PrEmployeeToEmployeeSyncOptions PrEmployeeToEmployeeSyncOptions { get; set; }

        [ConfigurationFor(typeof(EquipmentCategoryToCategory))]
        [Title("Options for syncing Equipment Categories to other systems")]
        public SyncOptions EquipmentCategoriesToCategorySyncOptions { get; set; }

        /// <summary>
        /// Per the descriptions, models need this manufacturer sync and items need both. Turning it
        /// off therefore leaves the later equipment syncs without their prerequisite.
        /// </summary>
        [ConfigurationFor(typeof(SdbManufacturerToManufacturer))]
        [Title("Sync Equipment to Manufacturers")]
        [Description("Options for syncing Makes (Manufacturers) from Equipment records to other systems. Required for syncing Models and Items. NOTE: Regardless of settings here, Viewpoint will NOT be considered the System of Record for Manufacturers.")]
        public EquipmentToSdbManufacturerSyncOptions EquipmentToManufacturerSyncOptions { get; set; }

        /// <summary>
        /// The options type is named for equipment, while the sync it configures is
        /// SdbModelToModel.
        /// </summary>
        [ConfigurationFor(typeof(SdbModelToModel))]
        [Title("Sync Equipment to Models")]
        [Description("Models are created from by taking all unique combination of the following Equipment fields: Description, Model, Make (Manufacturer), Category Code, Year. Required for syncing Items. NOTE: Regardless of settings here, Viewpoint will NOT be considered the System of Record for Models.")]
        public EquipmentToModelSyncOptions EquipmentToModelSyncOptions { get; set; }

        [ConfigurationFor(typeof(EquipmentToItem))]
        [Title("Options for syncing Equipment to other systems as Items")]
        public SyncOptions EquipmentToItemSyncOptions { get; set; }

        /// <summary>
        /// Syncs a subset of Phase Master's fields to CostCode, restricting it to phases with == 1.
        /// This solution is a short term fix to expedite cost code syncing.
        /// </summary>
        [ConfigurationFor(typeof(PhaseMasterToConformedStandardCostCode))]
        [Title("Sync Phase Master to Standard Cost Codes.")]
        public PhaseSyncOptions PhaseMasterToStandardCostCodesSyncOptions { get; set; }

        /// <summary>
        /// Syncs JobPhase PhaseGroup = 1 to CostCode.
        /// This solution is a short term fix to expedite cost code syncing.
        /// </summary>
        [ConfigurationFor(typeof(JobPhaseToCostCode))]
        [Title("Sync Job Phases to Cost Codes.")]
        public PhaseSyncOptions JobPhaseToCostCodeSyncOptions { get; set; }

        [ConfigurationFor(typeof(VendorToVendor))]
        [Title("Options for syncing Vendors to other systems ")]
        public SyncOptions VendorToVendorSyncOptions { get; set; }

        /// <summary>
        /// Uses a subcontract-specific options type rather than the plain SyncOptions used by the
        /// subcontract change order setting below.
        /// </summary>
        [ConfigurationFor(typeof(SubContractSdbToConformedSubContract))]
        [Title("Options for syncing Sub Contracts to other systems")]
        public SubcontractSyncOptions SubContractToSubContractSyncOptions { get; set; }

        /// <summary>
        /// Change orders and their items share these options, just as purchase order change orders
        /// do further down.
        /// </summary>
        [ConfigurationFor(typeof(SubcontractChangeOrderToSubcontractChangeOrder))]
        [ConfigurationFor(typeof(SubcontractChangeOrderItemToSubChangeOrderItem))]
        [Title("Options for syncing Subcontract Change Orders to other systems")]
        public SyncOptions SubcontractChangeOrderOptions { get; set; }

        [ConfigurationFor(typeof(OriginalEstimatesToBudgetLines))]
        [Title("Options for syncing Original Estimates (Budgets) to other systems")]
        public SyncOptions OriginalEstimatesSyncOptions { get; set; }

        [ConfigurationFor(typeof(PurchaseOrderToConformedPurchaseOrder))]
        [Title("Options for syncing Purchase Orders to other systems")]
        public PurchaseOrderSyncOptions PurchaseOrderToPurchaseOrderSyncOptions { get; set; }

        [ConfigurationFor(typeof(PurchaseOrderChangeOrderToPurchaseOrderChangeOrder))]
        [ConfigurationFor(typeof(PurchaseOrderChangeOrderItemToPoChangeOrderItem))]
        [Title("Options for syncing Purchase Order Change Orders to other systems")]
        public SyncOptions PurchaseChangOrderOptions { get; set; }

        /// <summary>
        /// Following the example in the description, setting this to "/" turns the company-2 job
        /// 556 into "556/C2". Jobs in the default company carry no company suffix.
        /// </summary>
        [Description("The separator used when syncing numbers for objects outside of the default group/company. If you have an object (e.g. Jobs) that has a company number different from the default company, the Number will include its company number. This character separates the Number from the company number. The default character is a hyphen (-). Example: if our configuration has a default company of 1 and a Job is synced whose Number is 556 and company is 2, the number will be 556-C2 in conformed. If specified, the hyphen will be replaced by the string below.")]
        [Title("Number-company/group separator")]
        public string NumberSeparator { get; set; }

        [ConfigurationFor(typeof(VpJobMasterDepartmentToDepartment))]
        [Title("Department Sync Options")]
        public SyncOptions JobMasterDepartmentSyncOptions { get; set; }

        [ConfigurationFor(typeof(VpContactToContact))]
        [Title("Contact Sync Options")]
        public SyncOptions ContactSyncOptions { get; set; }

        [ConfigurationFor(typeof(ViewpointRfiToConformedRfi))]
        [Title("Request for Information Sync Options")]
        public SyncOptions RfiSyncOptions { get; set; }

        [ConfigurationFor(typeof(SubmittalToConformedSubmittal))]
        [Title("Submittal Sync Options")]
        public SyncOptions SubmittalSyncOptions { get; set; }

        /// <summary>
        /// This is the only SyncOptions property here without a ConfigurationFor attribute, so no
        /// sync type is linked to it through an attribute.
        /// </summary>
        [Title("Job Cost Sync Options")]
        public SyncOptions JobCostSyncOptions { get; set; }

        /// <summary>
        /// Firm contacts use PmFirmContactConformedSyncOptions, while the contact sync just above
        /// uses the plain SyncOptions.
        /// </summary>
        [ConfigurationFor(typeof(VpPmFirmContactToContact))]
        [Title("Pm Firm Contacts Sync Options")]
        public PmFirmContactConformedSyncOptions PmFirmContactSyncOptions { get; set; }

        /// <summary>
        /// Although the property name and title are general, the attribute ties these options only
        /// to the RFI attachment sync.
        /// </summary>
        [ConfigurationFor(typeof(RfiAttachmentToConformedAttachment))]
        [Description("Please Consider that for any attachments to be synced there related records must also have previously been uploaded and synced or are currently being synced.")]
        [Title("Attachment Sync Options")]
        public AttachmentSyncOptions AttachmentOptions{ get; set; }
    }
}
