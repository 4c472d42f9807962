using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Commitments : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Commitments));

        string IMigrationMetadata.Id
        {
            get { return "201805151552289_Commitments"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Down()
        {
            DropForeignKey("dbo.SubcontractLineItems", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.Subcontracts", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.Subcontracts", "TaxDistrictSdbId", "dbo.TaxDistricts");
            DropForeignKey("dbo.Subcontracts", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.Subcontracts", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.Subcontracts", "DivisionSdbId", "dbo.Divisions");
            DropForeignKey("dbo.Subcontracts", "Status", "dbo.Enum_SubcontractStatus");
            DropForeignKey("dbo.SubcontractLineItems", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.SubcontractLineItems", "CostCodeSdbId", "dbo.CostCodes");
            DropForeignKey("dbo.PurchaseOrderLineItems", "PurchaseOrderSdbId", "dbo.PurchaseOrders");
            DropForeignKey("dbo.PurchaseOrders", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.PurchaseOrders", "TaxDistrictSdbId", "dbo.TaxDistricts");
            DropForeignKey("dbo.PurchaseOrders", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.PurchaseOrders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PurchaseOrders", "EquipmentSdbId", "dbo.Equipments");
            DropForeignKey("dbo.PurchaseOrders", "Status", "dbo.Enum_PurchaseOrderStatus");
            DropForeignKey("dbo.PurchaseOrderLineItems", "InventoryLocationSdbId", "dbo.Locations");
            DropForeignKey("dbo.Locations", "EmployeeSdbId", "dbo.Employees");
            DropForeignKey("dbo.PurchaseOrderLineItems", "LedgerSubaccountSdbId", "dbo.LedgerSubaccounts");
            DropForeignKey("dbo.PurchaseOrderLineItems", "LedgerAccountSdbId", "dbo.LedgerAccounts");
            DropForeignKey("dbo.PurchaseOrderLineItems", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.PurchaseOrderLineItems", "CostCodeSdbId", "dbo.CostCodes");
            DropIndex("dbo.Subcontracts", new[] { "TaxDistrictSdbId" });
            DropIndex("dbo.Subcontracts", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.Subcontracts", new[] { "JobSdbId" });
            DropIndex("dbo.Subcontracts", new[] { "VendorSdbId" });
            DropIndex("dbo.Subcontracts", new[] { "DivisionSdbId" });
            DropIndex("dbo.SubcontractLineItems", new[] { "SubcontractSdbId" });
            DropIndex("dbo.SubcontractLineItems", new[] { "CostTypeSdbId" });
            DropIndex("dbo.SubcontractLineItems", new[] { "CostCodeSdbId" });
            DropIndex("dbo.PurchaseOrders", new[] { "TaxDistrictSdbId" });
            DropIndex("dbo.PurchaseOrders", new[] { "EquipmentSdbId" });
            DropIndex("dbo.PurchaseOrders", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.PurchaseOrders", new[] { "JobSdbId" });
            DropIndex("dbo.PurchaseOrders", new[] { "VendorSdbId" });
            DropIndex("dbo.Locations", new[] { "EmployeeSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "PurchaseOrderSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "InventoryLocationSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "LedgerSubaccountSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "LedgerAccountSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PurchaseOrderLineItems", new[] { "CostCodeSdbId" });
            DropTable("dbo.Subcontracts");
            DropTable("dbo.SubcontractLineItems");
            DropTable("dbo.PurchaseOrders");
            DropTable("dbo.Locations");
            DropTable("dbo.PurchaseOrderLineItems");
            DropTable("dbo.Enum_PurchaseOrderStatus");
            DropTable("dbo.Enum_SubcontractStatus");
        }
    }
}
