/*
 * Gathers one options object per synchronization into a single ConfigBase-derived settings class.
 * Each property has a Title label, and most also carry one or two ConfigurationFor attributes
 * naming a type from the imported SqlGenerators namespaces. Properties typed plainly as
 * SyncOptions hold only the shared settings, while the others use derived option classes with
 * extra fields. The class assigns no defaults, so a new instance starts with every section null,
 * and code reading a section must allow for a missing one.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Selrotix.SqlGenerators.Service;
using PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs;
using PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance;
using System;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels.ServiceSync
{
    /// <summary>
    /// Sync Configuration for synchronizing changes from The Viewpoint Configured Database to Viewpoint
    /// </summary>
    [Title("Service Sync")]
    public class ViewpopriviNiaiceSynchronizerConfig : PriviNia.Core.ConfigModels.ConfigBase
    {
        /// <summary>
        /// Customers and vendors use their own service option types rather than plain SyncOptions,
        /// so they carry fields beyond the shared set.
        /// </summary>
        [Title("Options for syncing Customers to Viewpoint"), ConfigurationFor(typeof(ConformedCustomerToSdb))]
        public CustomerServiceSyncOptions CustomerToCustomerSyncOptions { get; set; }

        /// <summary>
        /// Employee-to-employee and employee-to-payroll-employee syncs are configured separately,
        /// each with its own ConfigurationFor target, even though both use plain SyncOptions.
        /// </summary>
        [Title("Options for syncing Employees to Viewpoint"), ConfigurationFor(typeof(ConformedEmployeeToSdbEmployee))]
        public SyncOptions EmployeeToEmployeeSyncOptions { get; set; }

        [Title("Options for syncing Payroll Employees to Viewpoint"), ConfigurationFor(typeof(EmployeeToPrEmployee))]
        public SyncOptions EmployeeToPrEmployeeSyncOptions { get; set; }

        [Title("Options for syncing Vendors to Viewpoint"), ConfigurationFor(typeof(ConformedVendorToSdb))]
        public VendorServiceSyncOptions VendorToVendorSyncOptions { get; set; }

        [Title("Options for syncing Materials to Viewpoint"), ConfigurationFor(typeof(ModelToMaterialSdb))]
        public SyncOptions MaterialSyncOptions { get; set; }

        [Title("Options for syncing Materials Categories to Viewpoint"), ConfigurationFor(typeof(CategoryToMaterialCategorySdb))]
        public SyncOptions MaterialCategorySyncOptions { get; set; }

        [Title("Options for syncing Original Estimates (Budgets)"), ConfigurationFor(typeof(BudgetItemsToOriginalEstimates))]
        public SyncOptions OriginalEstimatesSyncOptions { get; set; }

        /// <summary>
        /// This property carries two ConfigurationFor attributes, so one SubcontractSyncOptions
        /// object is attached to both the subcontract header type and the subcontract item type.
        /// </summary>
        [Title("Options for syncing Sub Contracts"), ConfigurationFor(typeof(SubcontractToSubcontract)), ConfigurationFor(typeof(SubContractItemToSubcontractItem))]
        public SubcontractSyncOptions SubContractToSubContractSyncOptions { get; set; }

        /// <summary>
        /// As with subcontracts, one PurchaseOrderSyncOptions object is attached to both the order
        /// type and the order item type.
        /// </summary>
        [Title("Options for syncing Purchase Orders"), ConfigurationFor(typeof(PurchaseOrderToPurchaseOrder)), ConfigurationFor(typeof(PurchaseOrderItemToPurchaseOrderItem))]
        public PurchaseOrderSyncOptions PurchaseOrderToPurchaseOrderSyncOptions { get; set; }

        [Title("Options for syncing Purchase Order Change Orders"), ConfigurationFor(typeof(PurchaseOrderChangeOrderItemToPurchaseOrderChangeOrder))]
        public SyncOptions PurchaseOrderChangeOrderOptions { get; set; }

        [Title("Options for syncing Subcontract Change Orders"), ConfigurationFor(typeof(SubChangeOrderItemToSubChangeOrder))]
        public SyncOptions SubcontractChangeOrderOptions { get; set; }

        /// <summary>
        /// AR and AP invoices share the InvoiceSyncOptions type but are separate properties, so
        /// their settings can differ.
        /// </summary>
        [Title("Options for syncing AR Invoices to Viewpoint"), ConfigurationFor(typeof(ArToArInvoiceSdb))]
        public InvoiceSyncOptions ArInvoiceSyncOptions { get; set; }

        [Title("Options for syncing AP Invoices to Viewpoint"), ConfigurationFor(typeof(ApToApInvoiceSdb))]
        public InvoiceSyncOptions ApInvoiceSyncOptions { get; set; }

        /// <summary>
        /// Both usage sections are tagged with types whose names begin with VirtualAp, but they use
        /// different option classes: EquipmentUsageSyncOptions here and JobCostSyncOptions for
        /// materials.
        /// </summary>
        [Title("Options for syncing Equipment Usages to Viewpoint"), ConfigurationFor(typeof(VirtualApToEquipmentUsageSdb))]
        public EquipmentUsageSyncOptions EquipmentUsageSyncOptions { get; set; }

        [Title("Options for syncing Material Usages to Viewpoint"), ConfigurationFor(typeof(VirtualApToMaterialUsageSdb))]
        public JobCostSyncOptions MaterialUsageSyncOptions { get; set; }

        /// <summary>
        /// Unlike most sections, this one has no ConfigurationFor attribute.
        /// </summary>
        [Title("Options for syncing Projects to Viewpoint Jobs")]
        public ProjectToJobSyncOptions ProjectToJobSyncOptions { get; set; }

        [Title("Options for syncing Submittals to Viewpoint. CURRENTLY NOT IMPLEMENTED.")]
        public SyncOptions SubmittalSyncOptions { get; set; }

        [Title("Options for syncing Time Entries to Viewpoint"), ConfigurationFor(typeof(ConformedTimeEntryToVpTimeEntry))]
        public TimeEntrySyncOptions TimeEntrySyncOptions { get; set; }

        [Title("Options for syncing Issues to Project Management Issues"), ConfigurationFor(typeof(ConformedIssueToViewpointProjectIssue))]
        public SyncOptions ProjectIssueSyncOptions { get; set; }

        [Title("Options for syncing RFIs to RFIs"), ConfigurationFor(typeof(RfiToRfi))]
        public SyncOptions RfiSyncOptions { get; set; }

        [Title("Options for syncing Sheets to Project Management Drawing Logs"), ConfigurationFor(typeof(ConformedSheetsToViewpointDrawingLogRevisions))]
        public DrawingLogSyncOptions SheetSyncOptions { get; set; }

        /// <summary>
        /// The same AttachmentSyncOptions object, including its submittal and RFI flags, is
        /// attached to both the sheet attachment type and the issue attachment type.
        /// </summary>
        [Title("Options for syncing Attachment Files to Viewpoint"), ConfigurationFor(typeof(SheetAttachmentToHqAttachmentSdb)), ConfigurationFor(typeof(IssueAttachmentToHqAttachmentSdb))]
        public AttachmentSyncOptions AttachmentOptions { get; set; }

        /// <summary>
        /// This section and the two cost-code sections below have no ConfigurationFor attribute;
        /// the cost-code sections use plain SyncOptions.
        /// </summary>
        [Title("Options for syncing Insurance")]
        public InsuranceSyncOptions InsuranceSyncOptions { get; set; }

        [Title("Options for syncing Cost Codes to Job Phases")]
        public SyncOptions CostCodeToJobPhaseSyncOptions { get; set; }

        [Title("Cost Code Cost Type combos to Cost Type/Job Phases")]
        public SyncOptions CostCodeCostTypeToJobPhaseCostTypes { get; set; }
    }
}
