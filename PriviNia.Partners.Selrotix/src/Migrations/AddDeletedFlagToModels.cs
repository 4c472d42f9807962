namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddDeletedFlagToModels : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDeletedFlagToModels));
        
        string IMigrationMetadata.Id
        {
            get { return "201710282108070_AddDeletedFlagToModels"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ApInvoiceVps", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Vendors", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Jobs", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.MasterContracts", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Customers", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.JobMasterDepartments", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.JobPhases", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Phases", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PhaseDivisions", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.CostTypes", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.UnitOfMeasures", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.JobPhaseCostTypes", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Employees", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorInsuranceCoverageSets", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ArInvoiceLineVps", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ArInvoiceVps", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Contacts", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ContractItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Equipments", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.EquipmentCategories", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.EquipmentUsages", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Firms", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.HQAttachments", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SdbManufacturers", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.MaterialCategories", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Materials", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.MaterialUsages", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SdbModels", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.JcOriginalEstimates", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmCompanySetups", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmDrawingLogRevisions", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmDrawingLogs", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmFirmContacts", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmProjectFirms", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmProjectIssues", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PmRfiResponses", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PrEmployees", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ProjectItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrderChangeOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PMPurchaseOrderItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PMPurchaseOrderChangeOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ServiceManagementDepartments", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractChangeOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Subcontracts", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorInsuranceCoverages", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractExclusions", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractInclusionOrExclusions", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractInclusions", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PMSubcontractItems", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.PMSubcontractChangeOrders", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractVendorCompliances", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorCompliances", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorComplianceSetVendorCompliances", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorComplianceSets", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractVendorInsurancePolicies", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorInsurancePolicies", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Submittals", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.TimeEntries", "Deleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "Deleted", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "Deleted");
            DropColumn("dbo.TimeEntries", "Deleted");
            DropColumn("dbo.Submittals", "Deleted");
            DropColumn("dbo.VendorInsurancePolicies", "Deleted");
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "Deleted");
            DropColumn("dbo.VendorComplianceSets", "Deleted");
            DropColumn("dbo.VendorComplianceSetVendorCompliances", "Deleted");
            DropColumn("dbo.VendorCompliances", "Deleted");
            DropColumn("dbo.SubcontractVendorCompliances", "Deleted");
            DropColumn("dbo.PMSubcontractChangeOrders", "Deleted");
            DropColumn("dbo.PMSubcontractItems", "Deleted");
            DropColumn("dbo.SubcontractInclusions", "Deleted");
            DropColumn("dbo.SubcontractInclusionOrExclusions", "Deleted");
            DropColumn("dbo.SubcontractExclusions", "Deleted");
            DropColumn("dbo.VendorInsuranceCoverages", "Deleted");
            DropColumn("dbo.SubcontractItems", "Deleted");
            DropColumn("dbo.Subcontracts", "Deleted");
            DropColumn("dbo.SubcontractChangeOrders", "Deleted");
            DropColumn("dbo.ServiceManagementDepartments", "Deleted");
            DropColumn("dbo.PMPurchaseOrderChangeOrders", "Deleted");
            DropColumn("dbo.PMPurchaseOrderItems", "Deleted");
            DropColumn("dbo.PurchaseOrderItems", "Deleted");
            DropColumn("dbo.PurchaseOrders", "Deleted");
            DropColumn("dbo.PurchaseOrderChangeOrders", "Deleted");
            DropColumn("dbo.ProjectItems", "Deleted");
            DropColumn("dbo.PrEmployees", "Deleted");
            DropColumn("dbo.PmRfiResponses", "Deleted");
            DropColumn("dbo.PmRequestForInfoes", "Deleted");
            DropColumn("dbo.PmProjectIssues", "Deleted");
            DropColumn("dbo.PmProjectFirms", "Deleted");
            DropColumn("dbo.PmFirmContacts", "Deleted");
            DropColumn("dbo.PmDrawingLogs", "Deleted");
            DropColumn("dbo.PmDrawingLogRevisions", "Deleted");
            DropColumn("dbo.PmCompanySetups", "Deleted");
            DropColumn("dbo.PendingChangeOrders", "Deleted");
            DropColumn("dbo.JcOriginalEstimates", "Deleted");
            DropColumn("dbo.SdbModels", "Deleted");
            DropColumn("dbo.MaterialUsages", "Deleted");
            DropColumn("dbo.Materials", "Deleted");
            DropColumn("dbo.MaterialCategories", "Deleted");
            DropColumn("dbo.SdbManufacturers", "Deleted");
            DropColumn("dbo.HQAttachments", "Deleted");
            DropColumn("dbo.Firms", "Deleted");
            DropColumn("dbo.EquipmentUsages", "Deleted");
            DropColumn("dbo.EquipmentCategories", "Deleted");
            DropColumn("dbo.Equipments", "Deleted");
            DropColumn("dbo.ContractItems", "Deleted");
            DropColumn("dbo.Contacts", "Deleted");
            DropColumn("dbo.ArInvoiceVps", "Deleted");
            DropColumn("dbo.ArInvoiceLineVps", "Deleted");
            DropColumn("dbo.VendorInsuranceCoverageSets", "Deleted");
            DropColumn("dbo.Employees", "Deleted");
            DropColumn("dbo.JobPhaseCostTypes", "Deleted");
            DropColumn("dbo.UnitOfMeasures", "Deleted");
            DropColumn("dbo.CostTypes", "Deleted");
            DropColumn("dbo.PhaseDivisions", "Deleted");
            DropColumn("dbo.Phases", "Deleted");
            DropColumn("dbo.JobPhases", "Deleted");
            DropColumn("dbo.JobMasterDepartments", "Deleted");
            DropColumn("dbo.Customers", "Deleted");
            DropColumn("dbo.MasterContracts", "Deleted");
            DropColumn("dbo.Jobs", "Deleted");
            DropColumn("dbo.Vendors", "Deleted");
            DropColumn("dbo.ApInvoiceVps", "Deleted");
            DropColumn("dbo.ApInvoiceLineVps", "Deleted");
        }
    }
}
