/*
 * Adds a nullable integer column named DownloadErrorCode to each of 65 tables in the dbo schema,
 * and removes those same columns again on rollback. Entity Framework 6 calls Up when the database
 * is migrated forward past this migration and Down when it is migrated back below it, so the two
 * methods must undo each other exactly. The class is partial: its other half implements
 * IMigrationMetadata, supplying the Id that the migrations history records and a Target model
 * snapshot read from a resource, while this half holds only the schema operations. No existing
 * data is moved or rewritten; only columns are added or dropped.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddDownloadCodesToEverything : DbMigration
    {
        /// <summary>
        /// Each AddColumn call records an operation rather than touching the database at once; EF
        /// collects them and turns them into ALTER TABLE statements in this order when the
        /// migration runs. Calling c.Int() with no nullable argument makes the column nullable, so
        /// every row that exists before this migration ends up holding NULL there, and any code
        /// that reads the column has to accept NULL.
        /// </summary>
        public override void Up()
        {
            // Tables are named with their schema prefix, so each one must already exist under dbo
            // when this runs; if any is missing, its operation fails and the migration does not
            // complete.
            AddColumn("dbo.ApInvoiceLineVps", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ApInvoiceVps", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Vendors", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Jobs", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.MasterContracts", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Customers", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.JobMasterDepartments", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.JobPhases", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Phases", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PhaseDivisions", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.CostTypes", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.UnitOfMeasures", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.JobPhaseCostTypes", "DownloadErrorCode", c => c.Int());
            // Employees here and PrEmployees further down are separate tables, and each one gets
            // its own column; changing one of them does not affect the other.
            AddColumn("dbo.Employees", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorInsuranceCoverageSets", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ArInvoiceLineVps", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ArInvoiceVps", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Contacts", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ContractItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Equipments", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.EquipmentCategories", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.EquipmentUsages", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Firms", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.HQAttachments", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SdbManufacturers", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.MaterialCategories", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Materials", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.MaterialUsages", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SdbModels", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.JcOriginalEstimates", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PendingChangeOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmCompanySetups", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmDrawingLogRevisions", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmDrawingLogs", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmFirmContacts", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmProjectFirms", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "DownloadErrorCode", c => c.Int());
            // The same column name and type are used on every table, so code that handles
            // DownloadErrorCode on one entity's table can expect the same shape on all 65 tables
            // listed here.
            AddColumn("dbo.PrEmployees", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ProjectItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PurchaseOrderChangeOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PurchaseOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PMPurchaseOrderItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PMPurchaseOrderChangeOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.ServiceManagementDepartments", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractChangeOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Subcontracts", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorInsuranceCoverages", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractExclusions", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractInclusionOrExclusions", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractInclusions", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PMSubcontractItems", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.PMSubcontractChangeOrders", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractVendorCompliances", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorCompliances", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorComplianceSetVendorCompliances", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorComplianceSets", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.SubcontractVendorInsurancePolicies", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.VendorInsurancePolicies", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.Submittals", "DownloadErrorCode", c => c.Int());
            AddColumn("dbo.TimeEntries", "DownloadErrorCode", c => c.Int());
            // This is the last of the 65 additions. Any table added to or removed from this list
            // needs a matching change in Down. Otherwise a rollback leaves the column behind, and
            // running Up again then fails because the column already exists.
            AddColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "DownloadErrorCode", c => c.Int());
        }
        
        /// <summary>
        /// Drops the same 65 columns in the reverse of Up's order. Dropping a column discards the
        /// values stored in it, so after a rollback and a fresh Up, every DownloadErrorCode starts
        /// out NULL again, whatever it held before.
        /// </summary>
        public override void Down()
        {
            // This migration creates no index, key or default constraint on these columns, so each
            // drop stands on its own and the reverse order is not needed for correctness. It keeps
            // Down a line-by-line mirror of Up, which makes a missing pair easy to spot.
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "DownloadErrorCode");
            DropColumn("dbo.TimeEntries", "DownloadErrorCode");
            DropColumn("dbo.Submittals", "DownloadErrorCode");
            DropColumn("dbo.VendorInsurancePolicies", "DownloadErrorCode");
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "DownloadErrorCode");
            DropColumn("dbo.VendorComplianceSets", "DownloadErrorCode");
            DropColumn("dbo.VendorComplianceSetVendorCompliances", "DownloadErrorCode");
            DropColumn("dbo.VendorCompliances", "DownloadErrorCode");
            DropColumn("dbo.SubcontractVendorCompliances", "DownloadErrorCode");
            DropColumn("dbo.PMSubcontractChangeOrders", "DownloadErrorCode");
            DropColumn("dbo.PMSubcontractItems", "DownloadErrorCode");
            DropColumn("dbo.SubcontractInclusions", "DownloadErrorCode");
            DropColumn("dbo.SubcontractInclusionOrExclusions", "DownloadErrorCode");
            DropColumn("dbo.SubcontractExclusions", "DownloadErrorCode");
            DropColumn("dbo.VendorInsuranceCoverages", "DownloadErrorCode");
            DropColumn("dbo.SubcontractItems", "DownloadErrorCode");
            DropColumn("dbo.Subcontracts", "DownloadErrorCode");
            DropColumn("dbo.SubcontractChangeOrders", "DownloadErrorCode");
            DropColumn("dbo.ServiceManagementDepartments", "DownloadErrorCode");
            DropColumn("dbo.PMPurchaseOrderChangeOrders", "DownloadErrorCode");
            DropColumn("dbo.PMPurchaseOrderItems", "DownloadErrorCode");
            DropColumn("dbo.PurchaseOrderItems", "DownloadErrorCode");
            DropColumn("dbo.PurchaseOrders", "DownloadErrorCode");
            DropColumn("dbo.PurchaseOrderChangeOrders", "DownloadErrorCode");
            DropColumn("dbo.ProjectItems", "DownloadErrorCode");
            DropColumn("dbo.PrEmployees", "DownloadErrorCode");
            DropColumn("dbo.PmRfiResponses", "DownloadErrorCode");
            DropColumn("dbo.PmRequestForInfoes", "DownloadErrorCode");
            DropColumn("dbo.PmProjectIssues", "DownloadErrorCode");
            DropColumn("dbo.PmProjectFirms", "DownloadErrorCode");
            DropColumn("dbo.PmFirmContacts", "DownloadErrorCode");
            DropColumn("dbo.PmDrawingLogs", "DownloadErrorCode");
            // The drop calls name the tables exactly as Up does; a misspelled or changed table
            // name here would make the rollback fail partway, with the earlier drops already done.
            DropColumn("dbo.PmDrawingLogRevisions", "DownloadErrorCode");
            DropColumn("dbo.PmCompanySetups", "DownloadErrorCode");
            DropColumn("dbo.PendingChangeOrders", "DownloadErrorCode");
            DropColumn("dbo.JcOriginalEstimates", "DownloadErrorCode");
            DropColumn("dbo.SdbModels", "DownloadErrorCode");
            DropColumn("dbo.MaterialUsages", "DownloadErrorCode");
            DropColumn("dbo.Materials", "DownloadErrorCode");
            DropColumn("dbo.MaterialCategories", "DownloadErrorCode");
            DropColumn("dbo.SdbManufacturers", "DownloadErrorCode");
            DropColumn("dbo.HQAttachments", "DownloadErrorCode");
            DropColumn("dbo.Firms", "DownloadErrorCode");
            DropColumn("dbo.EquipmentUsages", "DownloadErrorCode");
            DropColumn("dbo.EquipmentCategories", "DownloadErrorCode");
            DropColumn("dbo.Equipments", "DownloadErrorCode");
            DropColumn("dbo.ContractItems", "DownloadErrorCode");
            DropColumn("dbo.Contacts", "DownloadErrorCode");
            DropColumn("dbo.ArInvoiceVps", "DownloadErrorCode");
            DropColumn("dbo.ArInvoiceLineVps", "DownloadErrorCode");
            DropColumn("dbo.VendorInsuranceCoverageSets", "DownloadErrorCode");
            DropColumn("dbo.Employees", "DownloadErrorCode");
            DropColumn("dbo.JobPhaseCostTypes", "DownloadErrorCode");
            DropColumn("dbo.UnitOfMeasures", "DownloadErrorCode");
            DropColumn("dbo.CostTypes", "DownloadErrorCode");
            DropColumn("dbo.PhaseDivisions", "DownloadErrorCode");
            DropColumn("dbo.Phases", "DownloadErrorCode");
            DropColumn("dbo.JobPhases", "DownloadErrorCode");
            DropColumn("dbo.JobMasterDepartments", "DownloadErrorCode");
            DropColumn("dbo.Customers", "DownloadErrorCode");
            DropColumn("dbo.MasterContracts", "DownloadErrorCode");
            DropColumn("dbo.Jobs", "DownloadErrorCode");
            DropColumn("dbo.Vendors", "DownloadErrorCode");
            DropColumn("dbo.ApInvoiceVps", "DownloadErrorCode");
            // This undoes the first AddColumn in Up. After it runs, these 65 tables are back to
            // the shape they had before this migration, at least as far as this column goes.
            DropColumn("dbo.ApInvoiceLineVps", "DownloadErrorCode");
        }
    }
}
