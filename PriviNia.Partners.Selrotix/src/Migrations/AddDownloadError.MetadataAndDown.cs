/*
 * Supplies the Entity Framework 6 migration metadata and the rollback step for the
 * AddDownloadError migration. The three explicit IMigrationMetadata members give EF three things.
 * The first is a fixed identifier. The second is no source model. The third is a target model
 * snapshot, read from an embedded resource through the Resources field. EF uses these to order the
 * migration and to compare models. EF calls Down when the database is migrated back to a point
 * before this migration. Down queues drops of the columns LastDownloadAttemptUtc,
 * DownloadExceptionText and DownloadErrorMessage from 65 tables, plus CodeToDownload from
 * Customers and Vendors. EF turns the queued operations into SQL only after Down returns.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddDownloadError : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Resources are looked up under this class's full type name, so the compiled resource set
        /// must be embedded under that matching name. The manager is created once per migration
        /// instance and is read only by Target. Constructing it does not load anything, so a
        /// missing resource set surfaces as an exception when Target is read, not when the
        /// migration object is created.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDownloadError));
        
        /// <summary>
        /// This is an explicit interface implementation, so Id is reachable only through an
        /// IMigrationMetadata reference and not as a public member of the migration class.
        /// </summary>
        string IMigrationMetadata.Id
        {
            // EF sorts migrations by this string and records it in its migration history table to
            // know the migration has been applied. Editing it makes EF treat the migration as a
            // different, unapplied one on databases that already ran it.
            get { return "201710051904122_AddDownloadError"; }
        }
        
        /// <summary>
        /// Like Id and Target, this is exposed only through the interface. EF reads it when working
        /// out how this migration relates to the model before it.
        /// </summary>
        string IMigrationMetadata.Source
        {
            // Returning null means no source model snapshot is supplied with this migration, so
            // only the Target snapshot carries model state.
            get { return null; }
        }
        
        /// <summary>
        /// The value comes from the embedded resource, not from code, so the snapshot stays fixed
        /// even when entity classes change later.
        /// </summary>
        string IMigrationMetadata.Target
        {
            // This returns the stored snapshot of the model as it stands after this migration. EF
            // compares the latest migration's target with the current model to detect pending
            // model changes. Replacing this resource therefore changes what EF considers already
            // covered by migrations.
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Each DropColumn call only records an operation on the migration. Nothing touches the
        /// database inside this method, and EF generates and runs the SQL afterwards. Running it
        /// deletes every value stored in these columns, so recorded download failures and attempt
        /// times are lost on rollback.
        /// </summary>
        public override void Down()
        {
            // Each table loses the same three columns in the same order: attempt time, exception
            // text, error message. Table names carry the dbo schema prefix and must match the
            // database exactly. A table or column name that does not exist makes the generated
            // ALTER TABLE statement fail at the database.
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "DownloadExceptionText");
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "DownloadErrorMessage");
            DropColumn("dbo.TimeEntries", "LastDownloadAttemptUtc");
            DropColumn("dbo.TimeEntries", "DownloadExceptionText");
            DropColumn("dbo.TimeEntries", "DownloadErrorMessage");
            DropColumn("dbo.Submittals", "LastDownloadAttemptUtc");
            DropColumn("dbo.Submittals", "DownloadExceptionText");
            DropColumn("dbo.Submittals", "DownloadErrorMessage");
            DropColumn("dbo.VendorInsurancePolicies", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorInsurancePolicies", "DownloadExceptionText");
            DropColumn("dbo.VendorInsurancePolicies", "DownloadErrorMessage");
            // Column names here are plain string literals with no link to entity properties.
            // Renaming a property or column elsewhere does not update this method, and the
            // rollback would then target a name that no longer exists.
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "DownloadExceptionText");
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "DownloadErrorMessage");
            DropColumn("dbo.VendorComplianceSets", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorComplianceSets", "DownloadExceptionText");
            DropColumn("dbo.VendorComplianceSets", "DownloadErrorMessage");
            DropColumn("dbo.VendorComplianceSetVendorCompliances", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorComplianceSetVendorCompliances", "DownloadExceptionText");
            DropColumn("dbo.VendorComplianceSetVendorCompliances", "DownloadErrorMessage");
            DropColumn("dbo.VendorCompliances", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorCompliances", "DownloadExceptionText");
            DropColumn("dbo.VendorCompliances", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractVendorCompliances", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractVendorCompliances", "DownloadExceptionText");
            DropColumn("dbo.SubcontractVendorCompliances", "DownloadErrorMessage");
            // The drops only remove plain columns. No keys, indexes or tables are altered in this
            // method, so nothing shown ties one table's drops to another's.
            DropColumn("dbo.PMSubcontractChangeOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.PMSubcontractChangeOrders", "DownloadExceptionText");
            DropColumn("dbo.PMSubcontractChangeOrders", "DownloadErrorMessage");
            DropColumn("dbo.PMSubcontractItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.PMSubcontractItems", "DownloadExceptionText");
            DropColumn("dbo.PMSubcontractItems", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractInclusions", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractInclusions", "DownloadExceptionText");
            DropColumn("dbo.SubcontractInclusions", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractInclusionOrExclusions", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractInclusionOrExclusions", "DownloadExceptionText");
            DropColumn("dbo.SubcontractInclusionOrExclusions", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractExclusions", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractExclusions", "DownloadExceptionText");
            DropColumn("dbo.SubcontractExclusions", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractItems", "DownloadExceptionText");
            DropColumn("dbo.SubcontractItems", "DownloadErrorMessage");
            DropColumn("dbo.VendorInsuranceCoverages", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorInsuranceCoverages", "DownloadExceptionText");
            DropColumn("dbo.VendorInsuranceCoverages", "DownloadErrorMessage");
            DropColumn("dbo.Subcontracts", "LastDownloadAttemptUtc");
            DropColumn("dbo.Subcontracts", "DownloadExceptionText");
            DropColumn("dbo.Subcontracts", "DownloadErrorMessage");
            DropColumn("dbo.SubcontractChangeOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.SubcontractChangeOrders", "DownloadExceptionText");
            DropColumn("dbo.SubcontractChangeOrders", "DownloadErrorMessage");
            DropColumn("dbo.ServiceManagementDepartments", "LastDownloadAttemptUtc");
            DropColumn("dbo.ServiceManagementDepartments", "DownloadExceptionText");
            DropColumn("dbo.ServiceManagementDepartments", "DownloadErrorMessage");
            // To add a table to the set, keep all three column names spelled identically. Down
            // removes columns by exact name and does no pattern matching.
            DropColumn("dbo.PMPurchaseOrderChangeOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.PMPurchaseOrderChangeOrders", "DownloadExceptionText");
            DropColumn("dbo.PMPurchaseOrderChangeOrders", "DownloadErrorMessage");
            DropColumn("dbo.PMPurchaseOrderItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.PMPurchaseOrderItems", "DownloadExceptionText");
            DropColumn("dbo.PMPurchaseOrderItems", "DownloadErrorMessage");
            DropColumn("dbo.PurchaseOrderItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.PurchaseOrderItems", "DownloadExceptionText");
            DropColumn("dbo.PurchaseOrderItems", "DownloadErrorMessage");
            DropColumn("dbo.PurchaseOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.PurchaseOrders", "DownloadExceptionText");
            DropColumn("dbo.PurchaseOrders", "DownloadErrorMessage");
            DropColumn("dbo.PurchaseOrderChangeOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.PurchaseOrderChangeOrders", "DownloadExceptionText");
            DropColumn("dbo.PurchaseOrderChangeOrders", "DownloadErrorMessage");
            DropColumn("dbo.ProjectItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.ProjectItems", "DownloadExceptionText");
            DropColumn("dbo.ProjectItems", "DownloadErrorMessage");
            DropColumn("dbo.PrEmployees", "LastDownloadAttemptUtc");
            DropColumn("dbo.PrEmployees", "DownloadExceptionText");
            DropColumn("dbo.PrEmployees", "DownloadErrorMessage");
            DropColumn("dbo.PmRfiResponses", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmRfiResponses", "DownloadExceptionText");
            DropColumn("dbo.PmRfiResponses", "DownloadErrorMessage");
            DropColumn("dbo.PmRequestForInfoes", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmRequestForInfoes", "DownloadExceptionText");
            DropColumn("dbo.PmRequestForInfoes", "DownloadErrorMessage");
            // The table list is written out in full rather than built in a loop, so every table
            // must appear explicitly. A table left out keeps its three columns after rollback.
            DropColumn("dbo.PmProjectIssues", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmProjectIssues", "DownloadExceptionText");
            DropColumn("dbo.PmProjectIssues", "DownloadErrorMessage");
            DropColumn("dbo.PmProjectFirms", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmProjectFirms", "DownloadExceptionText");
            DropColumn("dbo.PmProjectFirms", "DownloadErrorMessage");
            DropColumn("dbo.PmFirmContacts", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmFirmContacts", "DownloadExceptionText");
            DropColumn("dbo.PmFirmContacts", "DownloadErrorMessage");
            DropColumn("dbo.PmDrawingLogs", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmDrawingLogs", "DownloadExceptionText");
            DropColumn("dbo.PmDrawingLogs", "DownloadErrorMessage");
            DropColumn("dbo.PmDrawingLogRevisions", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmDrawingLogRevisions", "DownloadExceptionText");
            DropColumn("dbo.PmDrawingLogRevisions", "DownloadErrorMessage");
            DropColumn("dbo.PmCompanySetups", "LastDownloadAttemptUtc");
            DropColumn("dbo.PmCompanySetups", "DownloadExceptionText");
            DropColumn("dbo.PmCompanySetups", "DownloadErrorMessage");
            DropColumn("dbo.PendingChangeOrders", "LastDownloadAttemptUtc");
            DropColumn("dbo.PendingChangeOrders", "DownloadExceptionText");
            DropColumn("dbo.PendingChangeOrders", "DownloadErrorMessage");
            DropColumn("dbo.JcOriginalEstimates", "LastDownloadAttemptUtc");
            DropColumn("dbo.JcOriginalEstimates", "DownloadExceptionText");
            DropColumn("dbo.JcOriginalEstimates", "DownloadErrorMessage");
            // The table order here only fixes the order of the emitted statements. Each statement
            // names one table and one column.
            DropColumn("dbo.SdbModels", "LastDownloadAttemptUtc");
            DropColumn("dbo.SdbModels", "DownloadExceptionText");
            DropColumn("dbo.SdbModels", "DownloadErrorMessage");
            DropColumn("dbo.MaterialUsages", "LastDownloadAttemptUtc");
            DropColumn("dbo.MaterialUsages", "DownloadExceptionText");
            DropColumn("dbo.MaterialUsages", "DownloadErrorMessage");
            DropColumn("dbo.Materials", "LastDownloadAttemptUtc");
            DropColumn("dbo.Materials", "DownloadExceptionText");
            DropColumn("dbo.Materials", "DownloadErrorMessage");
            DropColumn("dbo.MaterialCategories", "LastDownloadAttemptUtc");
            DropColumn("dbo.MaterialCategories", "DownloadExceptionText");
            DropColumn("dbo.MaterialCategories", "DownloadErrorMessage");
            DropColumn("dbo.SdbManufacturers", "LastDownloadAttemptUtc");
            DropColumn("dbo.SdbManufacturers", "DownloadExceptionText");
            DropColumn("dbo.SdbManufacturers", "DownloadErrorMessage");
            DropColumn("dbo.HQAttachments", "LastDownloadAttemptUtc");
            DropColumn("dbo.HQAttachments", "DownloadExceptionText");
            DropColumn("dbo.HQAttachments", "DownloadErrorMessage");
            DropColumn("dbo.Firms", "LastDownloadAttemptUtc");
            DropColumn("dbo.Firms", "DownloadExceptionText");
            DropColumn("dbo.Firms", "DownloadErrorMessage");
            DropColumn("dbo.EquipmentUsages", "LastDownloadAttemptUtc");
            DropColumn("dbo.EquipmentUsages", "DownloadExceptionText");
            DropColumn("dbo.EquipmentUsages", "DownloadErrorMessage");
            DropColumn("dbo.EquipmentCategories", "LastDownloadAttemptUtc");
            DropColumn("dbo.EquipmentCategories", "DownloadExceptionText");
            DropColumn("dbo.EquipmentCategories", "DownloadErrorMessage");
            DropColumn("dbo.Equipments", "LastDownloadAttemptUtc");
            DropColumn("dbo.Equipments", "DownloadExceptionText");
            DropColumn("dbo.Equipments", "DownloadErrorMessage");
            DropColumn("dbo.ContractItems", "LastDownloadAttemptUtc");
            DropColumn("dbo.ContractItems", "DownloadExceptionText");
            DropColumn("dbo.ContractItems", "DownloadErrorMessage");
            DropColumn("dbo.Contacts", "LastDownloadAttemptUtc");
            DropColumn("dbo.Contacts", "DownloadExceptionText");
            DropColumn("dbo.Contacts", "DownloadErrorMessage");
            DropColumn("dbo.ArInvoiceVps", "LastDownloadAttemptUtc");
            DropColumn("dbo.ArInvoiceVps", "DownloadExceptionText");
            DropColumn("dbo.ArInvoiceVps", "DownloadErrorMessage");
            DropColumn("dbo.ArInvoiceLineVps", "LastDownloadAttemptUtc");
            DropColumn("dbo.ArInvoiceLineVps", "DownloadExceptionText");
            DropColumn("dbo.ArInvoiceLineVps", "DownloadErrorMessage");
            DropColumn("dbo.VendorInsuranceCoverageSets", "LastDownloadAttemptUtc");
            DropColumn("dbo.VendorInsuranceCoverageSets", "DownloadExceptionText");
            DropColumn("dbo.VendorInsuranceCoverageSets", "DownloadErrorMessage");
            // For a table with three columns the count is straightforward: 3 drops, i.e. three
            // ALTER TABLE ... DROP COLUMN operations queued for it.
            DropColumn("dbo.Employees", "LastDownloadAttemptUtc");
            DropColumn("dbo.Employees", "DownloadExceptionText");
            DropColumn("dbo.Employees", "DownloadErrorMessage");
            DropColumn("dbo.JobPhaseCostTypes", "LastDownloadAttemptUtc");
            DropColumn("dbo.JobPhaseCostTypes", "DownloadExceptionText");
            DropColumn("dbo.JobPhaseCostTypes", "DownloadErrorMessage");
            DropColumn("dbo.UnitOfMeasures", "LastDownloadAttemptUtc");
            DropColumn("dbo.UnitOfMeasures", "DownloadExceptionText");
            DropColumn("dbo.UnitOfMeasures", "DownloadErrorMessage");
            DropColumn("dbo.CostTypes", "LastDownloadAttemptUtc");
            DropColumn("dbo.CostTypes", "DownloadExceptionText");
            DropColumn("dbo.CostTypes", "DownloadErrorMessage");
            DropColumn("dbo.PhaseDivisions", "LastDownloadAttemptUtc");
            DropColumn("dbo.PhaseDivisions", "DownloadExceptionText");
            DropColumn("dbo.PhaseDivisions", "DownloadErrorMessage");
            DropColumn("dbo.Phases", "LastDownloadAttemptUtc");
            DropColumn("dbo.Phases", "DownloadExceptionText");
            DropColumn("dbo.Phases", "DownloadErrorMessage");
            DropColumn("dbo.JobPhases", "LastDownloadAttemptUtc");
            DropColumn("dbo.JobPhases", "DownloadExceptionText");
            DropColumn("dbo.JobPhases", "DownloadErrorMessage");
            DropColumn("dbo.JobMasterDepartments", "LastDownloadAttemptUtc");
            DropColumn("dbo.JobMasterDepartments", "DownloadExceptionText");
            DropColumn("dbo.JobMasterDepartments", "DownloadErrorMessage");
            // The Customers group starts the only stretch where a table loses a fourth column.
            DropColumn("dbo.Customers", "LastDownloadAttemptUtc");
            DropColumn("dbo.Customers", "DownloadExceptionText");
            DropColumn("dbo.Customers", "DownloadErrorMessage");
            // Customers and Vendors are the only two tables that also lose CodeToDownload, making
            // four drops each. Across all tables this gives 65 × 3 + 2 = 197 DropColumn calls.
            DropColumn("dbo.Customers", "CodeToDownload");
            DropColumn("dbo.MasterContracts", "LastDownloadAttemptUtc");
            DropColumn("dbo.MasterContracts", "DownloadExceptionText");
            DropColumn("dbo.MasterContracts", "DownloadErrorMessage");
            // Jobs returns to the standard three-column pattern.
            DropColumn("dbo.Jobs", "LastDownloadAttemptUtc");
            DropColumn("dbo.Jobs", "DownloadExceptionText");
            DropColumn("dbo.Jobs", "DownloadErrorMessage");
            // Vendors repeats the four-column case seen for Customers: the three download columns
            // first, then CodeToDownload.
            DropColumn("dbo.Vendors", "LastDownloadAttemptUtc");
            DropColumn("dbo.Vendors", "DownloadExceptionText");
            DropColumn("dbo.Vendors", "DownloadErrorMessage");
            // As with Customers, dropping CodeToDownload discards whatever code values were stored
            // for each vendor row.
            DropColumn("dbo.Vendors", "CodeToDownload");
            // The invoice tables follow the same three-column pattern as the rest.
            DropColumn("dbo.ApInvoiceVps", "LastDownloadAttemptUtc");
            DropColumn("dbo.ApInvoiceVps", "DownloadExceptionText");
            DropColumn("dbo.ApInvoiceVps", "DownloadErrorMessage");
            // This is the last group. Once Down returns, EF runs every queued drop in the order
            // listed, ending with this table's three columns.
            DropColumn("dbo.ApInvoiceLineVps", "LastDownloadAttemptUtc");
            DropColumn("dbo.ApInvoiceLineVps", "DownloadExceptionText");
            DropColumn("dbo.ApInvoiceLineVps", "DownloadErrorMessage");
        }
    }
}
