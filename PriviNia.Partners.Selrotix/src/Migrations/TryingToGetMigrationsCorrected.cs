/*
 * Links each PurchaseOrderItems row to an optional PurchaseOrderChangeOrders row by its
 * ServiceDbId, using a new indexed column. Down removes the link in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class TryingToGetMigrationsCorrected : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so items without a change order keep NULL.
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", c => c.Int());
            CreateIndex("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId");
            // The column and index are created first, so the foreign key has a column to
            // constrain.
            AddForeignKey("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", "dbo.PurchaseOrderChangeOrders", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", "dbo.PurchaseOrderChangeOrders");
            // The index is identified by the same single column name that CreateIndex used.
            DropIndex("dbo.PurchaseOrderItems", new[] { "PurchaseOrderChangeOrderSdbId" });
            DropColumn("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId");
        }
    }
}
