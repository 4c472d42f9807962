namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public partial class AdjustingDecimalAccuracy : DbMigration
    {
        public override void Up()
        {
            Sql("ALTER TABLE dbo.Subcontracts ALTER COLUMN MaxRetainagePercent decimal(6,4)");
            Sql("ALTER TABLE dbo.SubcontractItems ALTER COLUMN OriginalUnitCost decimal(16,5)");
            Sql("ALTER TABLE dbo.SubcontractItems ALTER COLUMN CurrentUnitCost decimal(16,5)");
            Sql("ALTER TABLE dbo.SubcontractItems ALTER COLUMN OriginalUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.SubcontractItems ALTER COLUMN CurrentUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN OriginalUnitCost decimal(16,5)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN CurrentUnitCost decimal(16,5)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN OriginalUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN TotalUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN InvoicedUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN RemainingUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN BackOrderUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderItems ALTER COLUMN RecvdUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.SubcontractChangeOrders ALTER COLUMN ChangeCurUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.SubcontractChangeOrders ALTER COLUMN ChangeCurUnitCost decimal(16,5)");
            Sql("ALTER TABLE dbo.PurchaseOrderChangeOrders ALTER COLUMN ChangeBackOrderUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderChangeOrders ALTER COLUMN ChangeCurrentUnits decimal(12,3)");
            Sql("ALTER TABLE dbo.PurchaseOrderChangeOrders ALTER COLUMN CurrentUnitCost decimal(16,5)");
        }
        
        public override void Down()
        {
        }
    }
}
