/*
 * Maps the Selrotix subscriber tables into an Entity Framework 6 context built on
 * ConnectorSdbContext, which receives the connection name and an optional encryption flag from the
 * constructors. Model building runs the base configuration first and then keeps two required
 * ContractChangeOrder links from cascading deletes. Each DbSet property exposes one entity type
 * under the name callers query, and several set names differ from their element type names.
 */
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.SubscriberSpecific;
using System.Data.Entity;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Entity Framework context for the Selrotix subscriber database. Each DbSet below maps a
    /// downloaded entity to its local table, and the property name is the name used to query it.
    /// </summary>
    public class ViewpointContext : ConnectorSdbContext
    {
        #region "Custom Configurations - beginning"
        /// <summary>
        /// Entity Framework runs this once per context type when the model is first built, so
        /// changes here affect every instance of the context.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base configuration is applied first, so the settings below are layered on top of
            // it.
            base.OnModelCreating(modelBuilder);

            // The link is required, and WithMany() with no argument leaves MasterContract without
            // a collection of change orders. Cascade delete is turned off, so deleting a
            // MasterContract that still has change orders fails on the foreign key instead of
            // removing them.
            modelBuilder.Entity<ContractChangeOrder>().HasRequired(e => e.MasterContract).WithMany().WillCascadeOnDelete(false);
            // The same rule applies to Job. Two required links would otherwise both cascade into
            // ContractChangeOrder, so both are turned off together.
            modelBuilder.Entity<ContractChangeOrder>().HasRequired(e => e.Job).WithMany().WillCascadeOnDelete(false);
        }
        #endregion "Custom Configurations - beginning"
        #region "Constructors - beginning"

        /// <summary>
        /// Uses the "SelrotixSdb" name or connection string, so the configuration must define an
        /// entry with that name.
        /// </summary>
        public ViewpointContext()
          : base("SelrotixSdb")
        {
        }

        /// <summary>
        /// Takes either a configuration entry name or a full connection string and passes it
        /// unchanged to the base context.
        /// </summary>
        public ViewpointContext(string nameOrConnectionString)
          : base(nameOrConnectionString)
        {
        }

        /// <summary>
        /// Keeps the "SelrotixSdb" entry and hands the encryption flag to ConnectorSdbContext,
        /// which decides what the flag changes.
        /// </summary>
        public ViewpointContext(bool useEncryptionDecryptionServices)
          : base("SelrotixSdb", useEncryptionDecryptionServices)
        {
        }

        #endregion "Constructors - end"

        /// <summary>
        /// Each set is virtual, so a subclass such as a test double can replace it. Most sets near
        /// the top use the singular entity name, while later ones are plural.
        /// </summary>
        public virtual DbSet<Customer> Customer { get; set; }
        public virtual DbSet<PrEmployeeDirectDeposit> PrEmployeeDirectDeposit { get; set; }
        /// <summary>
        /// Employee is a separate type from PrEmployee, which is exposed as PrEmployees further
        /// down.
        /// </summary>
        public virtual DbSet<Employee> Employee { get; set; }
        public virtual DbSet<Equipment> Equipment { get; set; }
        public virtual DbSet<EquipmentCategory> EquipmentCategory { get; set; }

        public virtual DbSet<Firm> Firm { get; set; }

        public virtual DbSet<PmFirmContact> PmFirmContacts { get; set; }

        public virtual DbSet<Job> Job { get; set; }
        public virtual DbSet<JobPhase> JobPhase { get; set; }
        public virtual DbSet<JobCost> JobCost { get; set; }
        public virtual DbSet<JobCostDetail> JobCostDetail { get; set; }
        public virtual DbSet<Phase> Phase { get; set; }
        public virtual DbSet<Vendor> Vendor { get; set; }
        public virtual DbSet<VendorAdditionalAddress> VendorAdditionalAddress { get; set; }

        public virtual DbSet<CompanyGroupConfiguration> CompanyGroupConfigurations { get; set; }
        public virtual DbSet<SdbManufacturer> Manufacturers { get; set; }
        public virtual DbSet<SdbModel> Models { get; set; }
        /// <summary>
        /// ViewModels holds SdbModelView rows and Models holds SdbModel rows, so the property name
        /// does not match the element type here.
        /// </summary>
        public virtual DbSet<SdbModelView> ViewModels { get; set; }
        public virtual DbSet<Material> Materials { get; set; }
        public virtual DbSet<MaterialUsage> MaterialUsages { get; set; }
        public virtual DbSet<MaterialCategory> MaterialCategories { get; set; }
        public virtual DbSet<EquipmentUsage> EquipmentUsages { get; set; }
        /// <summary>
        /// The AR and AP invoice sets drop the "Vp" suffix that their element types carry.
        /// </summary>
        public virtual DbSet<ArInvoiceVp> ArInvoices { get; set; }
        public virtual DbSet<ApInvoiceVp> ApInvoices { get; set; }
        public virtual DbSet<ApInvoiceLineVp> ApInvoiceLines { get; set; }
        public virtual DbSet<ArInvoiceLineVp> ArInvoiceLines { get; set; }
        public virtual DbSet<PendingChangeOrder> PendingChangeOrders { get; set; }
        public virtual DbSet<ContractItem> ContractItems { get; set; }
        public virtual DbSet<ProjectItem> ProjectItems { get; set; }
        public virtual DbSet<Subcontract> Subcontracts { get; set; }
        /// <summary>
        /// The names cross over here: SubcontractLineItems holds SubcontractItem, while
        /// SubcontractItems holds PMSubcontractItem.
        /// </summary>
        public virtual DbSet<SubcontractItem> SubcontractLineItems { get; set; }
        public virtual DbSet<PMSubcontractItem> SubcontractItems { get; set; }
        public virtual DbSet<TimeEntry> TimeEntries { get; set; }
        /// <summary>
        /// Inclusions and exclusions each have their own set, and SubcontractInclusionOrExclusion
        /// is exposed separately as SubcontractInclusionExclusions.
        /// </summary>
        public virtual DbSet<SubcontractInclusion> SubcontractInclusions { get; set; }
        public virtual DbSet<SubcontractExclusion> SubcontractExclusions { get; set; }
        public virtual DbSet<ServiceManagementDepartment> ServiceManagementDepartments { get; set; }
        public virtual DbSet<JobMasterDepartment> JobMasterDepartments { get; set; }
        public virtual DbSet<Contact> Contacts { get; set; }
        public virtual DbSet<PmRequestForInfo> PmRequestForInfos { get; set; }
        public virtual DbSet<PmRfiResponse> PmRfiResponses { get; set; }
        /// <summary>
        /// The property name PmProjectIssueses is the name callers must use for this set.
        /// </summary>
        public virtual DbSet<PmProjectIssue> PmProjectIssueses { get; set; }
        public virtual DbSet<PmDrawingLog> PmDrawingLogs { get; set; }
        public virtual DbSet<PmDrawingLogRevision> PmDrawingLogRevisions { get; set; }
        public virtual DbSet<PmProjectFirm> PmProjectFirms { get; set; }
        public virtual DbSet<HQAttachment> HqAttachments { get; set; }
        public virtual DbSet<MasterContract> MasterContracts { get; set; }
        public virtual DbSet<Submittal> Submittals { get; set; }
        public virtual DbSet<PhaseDivision> PhaseDivisions { get; set; }
        public virtual DbSet<UnitOfMeasure> UnitOfMeasures { get; set; }

        public virtual DbSet<CostType> CostTypes { get; set; }

        public virtual DbSet<PhaseCostType> PhaseCostTypes { get; set; }
        public virtual DbSet<SubcontractVendorCompliance> SubcontractVendorCompliances { get; set; }
        public virtual DbSet<SubcontractVendorInsurancePolicy> SubcontractVendorInsurancePolicies { get; set; }
        public virtual DbSet<VendorCompliance> VendorCompliances { get; set; }
        public virtual DbSet<VendorInsurancePolicy> VendorInsurancePolicies { get; set; }
        public virtual DbSet<VendorComplianceSet> VendorComplianceSets { get; set; }
        public virtual DbSet<VendorComplianceSetVendorCompliance> VendorComplianceSetVendorCompliances { get; set; }
        public virtual DbSet<VendorInsuranceCoverage> VendorInsuranceCoverages { get; set; }
        public virtual DbSet<VendorInsuranceCoverageSet> VendorInsuranceCoverageSets { get; set; }
        public virtual DbSet<VendorInsuranceCoverageSetVendorInsuranceCoverage> VendorInsuranceCoverageSetVendorInsuranceCoverages { get; set; }

        public virtual DbSet<SubcontractInclusionOrExclusion> SubcontractInclusionExclusions { get; set; }

        public virtual DbSet<ProjectVendor> ProjectVendors { get; set; }

        public virtual DbSet<JcOriginalEstimate> OriginalEstimates { get; set; }

        public virtual DbSet<PurchaseOrder> PurchaseOrders { get; set; }
        /// <summary>
        /// The names cross over in the same way as the subcontract sets: PurchaseOrderLineItems
        /// holds PurchaseOrderItem, while PurchaseOrderItems holds PMPurchaseOrderItem.
        /// </summary>
        public virtual DbSet<PurchaseOrderItem> PurchaseOrderLineItems { get; set; }
        public virtual DbSet<PMPurchaseOrderItem> PurchaseOrderItems { get; set; }
        /// <summary>
        /// The sets named "…ChangeOrderItems" hold the change order types, and the sets named
        /// "…ChangeOrders" on the lines below hold the matching header types.
        /// </summary>
        public virtual DbSet<PurchaseOrderChangeOrder> PurchaseOrderChangeOrderItems { get; set; }
        public virtual DbSet<SubcontractChangeOrder> SubcontractChangeOrderItems { get; set; }
        public virtual DbSet<PurchaseOrderChangeOrderHeader> PurchaseOrderChangeOrders { get; set; }
        public virtual DbSet<SubcontractChangeOrderHeader> SubcontractChangeOrders { get; set; }
        public virtual DbSet<PmCompanySetup> PmCompanySetups { get; set; }

        public virtual DbSet<PrEmployee> PrEmployees { get; set; }

        public virtual DbSet<GeneralLedgerAccount> GeneralLedgerAccounts { get; set; }
        public virtual DbSet<GeneralLedgerAccountPart> GeneralLedgerAccountParts { get; set; }
        public virtual DbSet<GeneralLedgerAccountPartValue> GeneralLedgerAccountPartValues { get; set; }
        /// <summary>
        /// AuditRecords holds AuditHistory rows.
        /// </summary>
        public virtual DbSet<AuditHistory> AuditRecords { get; set; }
        public virtual DbSet<EstimateGroupedByCostTypeView> EstimateGroupedByCostTypeViews { get; set; }

        public virtual DbSet<PrClass> PrClasses { get; set; }

        public virtual DbSet<PrCraft> PrCrafts { get; set; }
        /// <summary>
        /// This is the set whose MasterContract and Job links are configured without cascade delete
        /// in OnModelCreating.
        /// </summary>
        public virtual DbSet<ContractChangeOrder> ContractChangeOrders { get; set; }

        public virtual DbSet<ContractChangeOrderItem> ContractChangeOrderItems { get; set; }

        public virtual DbSet<EstimateChange> EstimateChanges { get; set; }
        public virtual DbSet<PurchaseOrderReceipt> PurchaseOrderReceipts { get; set; }
        public virtual DbSet<PurchaseOrderShippingLocation> PurchaseOrderShippingLocations { get; set; }
        public virtual DbSet<LiabilityTemplate> LiabilityTemplates { get; set; }
        public virtual DbSet<ComplianceGroup> ComplianceGroups { get; set; }

        public virtual DbSet<ApTransactionHeader> ApTransactionHeaders { get; set; }
        public virtual DbSet<ApTransactionDetail> ApTransactionDetails { get; set; }
    }
}
