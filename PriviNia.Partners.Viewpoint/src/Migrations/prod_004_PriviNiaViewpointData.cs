namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration
    {
        /// <summary>
        /// Order matters here. Foreign keys are dropped first, then their indexes, then the columns
        /// and tables. SQL Server refuses to drop a column that a constraint or index still uses,
        /// or a table that a foreign key still references.
        /// </summary>
        public override void Up()
        {
            DropForeignKey("dbo.ContractItems", "Contract_Id", "dbo.Contracts");
            DropForeignKey("dbo.Contracts", "Customer_Id", "dbo.Customers");
            DropForeignKey("dbo.Equipments", "Department_Id", "dbo.EquipmentDepartments");
            DropForeignKey("dbo.Jobs", "Contract_Id", "dbo.Contracts");
            DropForeignKey("dbo.JobPhases", "Contract_Id", "dbo.Contracts");
            DropForeignKey("dbo.JobPhases", "ContractItem_Id", "dbo.ContractItems");
            DropForeignKey("dbo.JobPhases", "Phase_Id", "dbo.Phases");
            DropForeignKey("dbo.PhaseCostTypes", "CostType_Id", "dbo.CostTypes");
            DropForeignKey("dbo.PhaseCostTypes", "JobPhase_Id", "dbo.JobPhases");
            DropForeignKey("dbo.Vendors", "GLAccount_Id", "dbo.GLAccounts");
            DropForeignKey("dbo.Equipments", "Location_Id", "dbo.EquipmentLocations");
            DropForeignKey("dbo.Equipments", "RevenueCode_Id", "dbo.RevenueCodes");
            DropForeignKey("dbo.Equipments", "UsageCostType_Id", "dbo.CostTypes");
            DropForeignKey("dbo.EquipmentWarranties", "Equipment_Id", "dbo.Equipments");
            DropForeignKey("dbo.EquipmentUsageRules", "RevenueCode_Id", "dbo.RevenueCodes");
            DropForeignKey("dbo.LocationMaterials", "InventoryLocation_Id", "dbo.InventoryLocations");
            DropForeignKey("dbo.MaterialCategories", "NonStockedGLAccount_Id", "dbo.GLAccounts");
            DropForeignKey("dbo.Materials", "Category_Id", "dbo.MaterialCategories");
            DropForeignKey("dbo.LocationMaterials", "Material_Id", "dbo.Materials");
            DropForeignKey("dbo.ProjectLocations", "Job_Id", "dbo.Jobs");
            DropForeignKey("dbo.RevRateByCategories", "Category_Id", "dbo.EquipmentCategories");
            DropForeignKey("dbo.RevRateByCategories", "RevenueCode_Id", "dbo.RevenueCodes");
            DropForeignKey("dbo.RevRateByEquipments", "Equipment_Id", "dbo.Equipments");
            DropForeignKey("dbo.RevRateByEquipments", "RevenueCode_Id", "dbo.RevenueCodes");
            DropIndex("dbo.Contracts", new[] { "Customer_Id" });
            DropIndex("dbo.ContractItems", new[] { "Contract_Id" });
            DropIndex("dbo.Equipments", new[] { "Department_Id" });
            DropIndex("dbo.Equipments", new[] { "Location_Id" });
            DropIndex("dbo.Equipments", new[] { "RevenueCode_Id" });
            DropIndex("dbo.Equipments", new[] { "UsageCostType_Id" });
            DropIndex("dbo.Jobs", new[] { "Contract_Id" });
            DropIndex("dbo.JobPhases", new[] { "Contract_Id" });
            DropIndex("dbo.JobPhases", new[] { "ContractItem_Id" });
            DropIndex("dbo.JobPhases", new[] { "Phase_Id" });
            DropIndex("dbo.PhaseCostTypes", new[] { "CostType_Id" });
            DropIndex("dbo.PhaseCostTypes", new[] { "JobPhase_Id" });
            DropIndex("dbo.Vendors", new[] { "GLAccount_Id" });
            DropIndex("dbo.EquipmentWarranties", new[] { "Equipment_Id" });
            DropIndex("dbo.EquipmentUsageRules", new[] { "RevenueCode_Id" });
            DropIndex("dbo.LocationMaterials", new[] { "InventoryLocation_Id" });
            DropIndex("dbo.LocationMaterials", new[] { "Material_Id" });
            DropIndex("dbo.Materials", new[] { "Category_Id" });
            DropIndex("dbo.MaterialCategories", new[] { "NonStockedGLAccount_Id" });
            DropIndex("dbo.ProjectLocations", new[] { "Job_Id" });
            DropIndex("dbo.RevRateByCategories", new[] { "Category_Id" });
            DropIndex("dbo.RevRateByCategories", new[] { "RevenueCode_Id" });
            DropIndex("dbo.RevRateByEquipments", new[] { "Equipment_Id" });
            DropIndex("dbo.RevRateByEquipments", new[] { "RevenueCode_Id" });
            // These columns are nullable, so existing Equipments and Jobs rows get NULL.
            AddColumn("dbo.Equipments", "JCCo", c => c.Int());
            AddColumn("dbo.Equipments", "APCo", c => c.Int());
            AddColumn("dbo.Jobs", "CustomerGroup", c => c.Int());
            // This column is non-nullable with no default given. EF supplies a default of 0 so
            // existing JobPhases rows can take the column.
            AddColumn("dbo.JobPhases", "JCCo", c => c.Int(nullable: false));
            // Nothing copies MinProjectionPercent into this column. Existing rows start at 0, and
            // the old values are lost when MinProjectionPercent is dropped below.
            AddColumn("dbo.JobPhases", "ProjectedMinimumPercentage", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // These columns can only be dropped here because their foreign keys and indexes were
            // removed above.
            DropColumn("dbo.Equipments", "Department_Id");
            DropColumn("dbo.Equipments", "Location_Id");
            DropColumn("dbo.Equipments", "RevenueCode_Id");
            DropColumn("dbo.Equipments", "UsageCostType_Id");
            DropColumn("dbo.Jobs", "Contract_Id");
            DropColumn("dbo.JobPhases", "MinProjectionPercent");
            DropColumn("dbo.JobPhases", "Contract_Id");
            DropColumn("dbo.JobPhases", "ContractItem_Id");
            DropColumn("dbo.JobPhases", "Phase_Id");
            DropColumn("dbo.Vendors", "GLAccount_Id");
            // Dropping these tables deletes their data. Every foreign key among them was dropped
            // first, so their order in this list is not constrained by those keys.
            DropTable("dbo.Contracts");
            DropTable("dbo.ContractItems");
            DropTable("dbo.CostTypes");
            DropTable("dbo.EquipmentDepartments");
            DropTable("dbo.PhaseCostTypes");
            DropTable("dbo.GLAccounts");
            DropTable("dbo.EquipmentLocations");
            DropTable("dbo.RevenueCodes");
            DropTable("dbo.EquipmentWarranties");
            DropTable("dbo.EquipmentUsageRules");
            DropTable("dbo.InventoryLocations");
            DropTable("dbo.LocationMaterials");
            DropTable("dbo.Materials");
            DropTable("dbo.MaterialCategories");
            DropTable("dbo.ProjectLocations");
            DropTable("dbo.RevRateByCategories");
            DropTable("dbo.RevRateByEquipments");
        }
    }
}
