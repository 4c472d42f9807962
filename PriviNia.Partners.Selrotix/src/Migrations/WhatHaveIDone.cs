/*
 * Replaces the change-order header column with the column that had been generated for the
 * relationship, giving it the shorter name. Up and Down run mirrored steps in opposite order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class WhatHaveIDone : DbMigration
    {
        public override void Up()
        {
            // The old column must go before the rename, or the new name would clash with a column
            // that still exists.
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeaderSdbId");
            RenameColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeader_ServiceDbId", "PurchaseOrderChangeOrderHeaderSdbId");
            RenameIndex("dbo.PurchaseOrderChangeOrders", "IX_PurchaseOrderChangeOrderHeader_ServiceDbId", "IX_PurchaseOrderChangeOrderHeaderSdbId");
        }
        
        public override void Down()
        {
            RenameIndex("dbo.PurchaseOrderChangeOrders", "IX_PurchaseOrderChangeOrderHeaderSdbId", "IX_PurchaseOrderChangeOrderHeader_ServiceDbId");
            RenameColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeaderSdbId", "PurchaseOrderChangeOrderHeader_ServiceDbId");
            // The column comes back as an empty nullable integer, so values it held before Up are
            // not restored.
            AddColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeaderSdbId", c => c.Int());
        }
    }
}
