/*
 * Reverses a database schema migration by dropping its foreign keys, then its indexes, then its
 * tables, all under the dbo schema. It also supplies the migration metadata the migrations
 * framework reads through IMigrationMetadata: a fixed identifier, no source model, and a target
 * model loaded from embedded resources. Down issues schema operations only and reads or moves no
 * row data; these operations change the schema only when the framework runs the migration.
 */
using System.Data.Entity.Migrations;
namespace PriviNia.Partners.Viewpoint.Migrations
{
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        /// <summary>
        /// Each call queues an operation, and the operations run in the order they are called.
        /// Reordering the three groups could make the database reject a drop because a constraint
        /// or index still refers to its table or column.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first because SQL Server refuses to drop a table that a foreign key
            // constraint still references. For example, RevenueCodes can only be dropped once
            // RevRateByEquipments, RevRateByCategories, EquipmentUsageRules and Equipments no
            // longer point at it.
            this.DropForeignKey("dbo.RevRateByEquipments", "RevenueCode_Id", "dbo.RevenueCodes");
            this.DropForeignKey("dbo.RevRateByEquipments", "Equipment_Id", "dbo.Equipments");
            this.DropForeignKey("dbo.RevRateByCategories", "RevenueCode_Id", "dbo.RevenueCodes");
            this.DropForeignKey("dbo.RevRateByCategories", "Category_Id", "dbo.EquipmentCategories");
            this.DropForeignKey("dbo.ProjectLocations", "Job_Id", "dbo.Jobs");
            this.DropForeignKey("dbo.LocationMaterials", "Material_Id", "dbo.Materials");
            this.DropForeignKey("dbo.Materials", "Category_Id", "dbo.MaterialCategories");
            this.DropForeignKey("dbo.MaterialCategories", "NonStockedGLAccount_Id", "dbo.GLAccounts");
            this.DropForeignKey("dbo.LocationMaterials", "InventoryLocation_Id", "dbo.InventoryLocations");
            this.DropForeignKey("dbo.EquipmentUsageRules", "RevenueCode_Id", "dbo.RevenueCodes");
            this.DropForeignKey("dbo.EquipmentWarranties", "Equipment_Id", "dbo.Equipments");
            this.DropForeignKey("dbo.Equipments", "UsageCostType_Id", "dbo.CostTypes");
            this.DropForeignKey("dbo.Equipments", "RevenueCode_Id", "dbo.RevenueCodes");
            this.DropForeignKey("dbo.Equipments", "Operator_Id", "dbo.Employees");
            this.DropForeignKey("dbo.Equipments", "Location_Id", "dbo.EquipmentLocations");
            this.DropForeignKey("dbo.Equipments", "LeasedFromVendor_Id", "dbo.Vendors");
            this.DropForeignKey("dbo.Vendors", "GLAccount_Id", "dbo.GLAccounts");
            this.DropForeignKey("dbo.Equipments", "Job_Id", "dbo.Jobs");
            this.DropForeignKey("dbo.Jobs", "ProjectManager_Id", "dbo.Employees");
            this.DropForeignKey("dbo.PhaseCostTypes", "JobPhase_Id", "dbo.JobPhases");
            this.DropForeignKey("dbo.PhaseCostTypes", "CostType_Id", "dbo.CostTypes");
            this.DropForeignKey("dbo.JobPhases", "Phase_Id", "dbo.Phases");
            this.DropForeignKey("dbo.JobPhases", "Job_Id", "dbo.Jobs");
            this.DropForeignKey("dbo.JobPhases", "ContractItem_Id", "dbo.ContractItems");
            this.DropForeignKey("dbo.JobPhases", "Contract_Id", "dbo.Contracts");
            this.DropForeignKey("dbo.Jobs", "Contract_Id", "dbo.Contracts");
            this.DropForeignKey("dbo.Equipments", "Department_Id", "dbo.EquipmentDepartments");
            this.DropForeignKey("dbo.Equipments", "Category_Id", "dbo.EquipmentCategories");
            this.DropForeignKey("dbo.Contracts", "Customer_Id", "dbo.Customers");
            this.DropForeignKey("dbo.ContractItems", "Contract_Id", "dbo.Contracts");
            // Each index named here covers a single foreign key column, for example Equipment_Id
            // on RevRateByEquipments, and is removed before the table that holds that column is
            // dropped.
            this.DropIndex("dbo.RevRateByEquipments", new[] { "RevenueCode_Id" });
            this.DropIndex("dbo.RevRateByEquipments", new[] { "Equipment_Id" });
            this.DropIndex("dbo.RevRateByCategories", new[] { "RevenueCode_Id" });
            this.DropIndex("dbo.RevRateByCategories", new[] { "Category_Id" });
            this.DropIndex("dbo.ProjectLocations", new[] { "Job_Id" });
            this.DropIndex("dbo.MaterialCategories", new[] { "NonStockedGLAccount_Id" });
            this.DropIndex("dbo.Materials", new[] { "Category_Id" });
            this.DropIndex("dbo.LocationMaterials", new[] { "Material_Id" });
            this.DropIndex("dbo.LocationMaterials", new[] { "InventoryLocation_Id" });
            this.DropIndex("dbo.EquipmentUsageRules", new[] { "RevenueCode_Id" });
            this.DropIndex("dbo.EquipmentWarranties", new[] { "Equipment_Id" });
            this.DropIndex("dbo.Vendors", new[] { "GLAccount_Id" });
            this.DropIndex("dbo.PhaseCostTypes", new[] { "JobPhase_Id" });
            this.DropIndex("dbo.PhaseCostTypes", new[] { "CostType_Id" });
            this.DropIndex("dbo.JobPhases", new[] { "Phase_Id" });
            this.DropIndex("dbo.JobPhases", new[] { "Job_Id" });
            this.DropIndex("dbo.JobPhases", new[] { "ContractItem_Id" });
            this.DropIndex("dbo.JobPhases", new[] { "Contract_Id" });
            this.DropIndex("dbo.Jobs", new[] { "ProjectManager_Id" });
            this.DropIndex("dbo.Jobs", new[] { "Contract_Id" });
            this.DropIndex("dbo.Equipments", new[] { "UsageCostType_Id" });
            this.DropIndex("dbo.Equipments", new[] { "RevenueCode_Id" });
            this.DropIndex("dbo.Equipments", new[] { "Operator_Id" });
            this.DropIndex("dbo.Equipments", new[] { "Location_Id" });
            this.DropIndex("dbo.Equipments", new[] { "LeasedFromVendor_Id" });
            this.DropIndex("dbo.Equipments", new[] { "Job_Id" });
            this.DropIndex("dbo.Equipments", new[] { "Department_Id" });
            this.DropIndex("dbo.Equipments", new[] { "Category_Id" });
            this.DropIndex("dbo.ContractItems", new[] { "Contract_Id" });
            this.DropIndex("dbo.Contracts", new[] { "Customer_Id" });
            // With the constraints above already gone, the tables can be dropped in this order
            // even where it is not child before parent. For example, Vendors is dropped before
            // Equipments, although Equipments.LeasedFromVendor_Id referenced Vendors. Any table
            // added to this migration needs its foreign keys dropped above before it appears in
            // this list.
            this.DropTable("dbo.RevRateByEquipments");
            this.DropTable("dbo.RevRateByCategories");
            this.DropTable("dbo.ProjectLocations");
            this.DropTable("dbo.MaterialCategories");
            this.DropTable("dbo.Materials");
            this.DropTable("dbo.LocationMaterials");
            this.DropTable("dbo.InventoryLocations");
            this.DropTable("dbo.EquipmentUsageRules");
            this.DropTable("dbo.EquipmentWarranties");
            this.DropTable("dbo.RevenueCodes");
            this.DropTable("dbo.EquipmentLocations");
            this.DropTable("dbo.GLAccounts");
            this.DropTable("dbo.Vendors");
            this.DropTable("dbo.PhaseCostTypes");
            this.DropTable("dbo.Phases");
            this.DropTable("dbo.JobPhases");
            this.DropTable("dbo.Jobs");
            this.DropTable("dbo.EquipmentDepartments");
            this.DropTable("dbo.EquipmentCategories");
            this.DropTable("dbo.Equipments");
            this.DropTable("dbo.Employees");
            this.DropTable("dbo.CostTypes");
            this.DropTable("dbo.Customers");
            this.DropTable("dbo.ContractItems");
            this.DropTable("dbo.Contracts");
        }

        /// <summary>
        /// The framework keys this migration by this identifier when it records applied migrations
        /// and decides which migrations still need to run. Changing the string makes an applied
        /// migration look unapplied.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201410312006354_prod_001_PriviNiaViewpointData"; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            // Returning null supplies no source model snapshot to the framework for this
            // migration.
            get { return null; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            // Reads the resource named Target, which holds the serialized model this migration
            // produces. The framework compares it with the current model to detect pending model
            // changes. If the embedded resource is missing, this lookup fails or returns nothing.
            get { return this.Resources.GetString("Target"); }
        }

        /// <summary>
        /// Built from this type, so the manager looks for the resource set named after this class's
        /// full name in the class's own assembly. The field initializer creates it before any
        /// property is read.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(prod_001_PriviNiaViewpointData));
    }
}
