/*
 * Links each purchase order to an optional shipping location. Up adds a nullable integer column,
 * indexes it and makes it a foreign key to the shipping locations' ServiceDbId. Down undoes those
 * steps in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddWeakFKPurchaseOrdersShippingLocation : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PurchaseOrders", "PurchaseOrderShippingLocationSdbId", c => c.Int());
            CreateIndex("dbo.PurchaseOrders", "PurchaseOrderShippingLocationSdbId");
            AddForeignKey("dbo.PurchaseOrders", "PurchaseOrderShippingLocationSdbId", "dbo.PurchaseOrderShippingLocations", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The constraint is dropped first and the index second, because the column cannot be
            // dropped while either still depends on it.
            DropForeignKey("dbo.PurchaseOrders", "PurchaseOrderShippingLocationSdbId", "dbo.PurchaseOrderShippingLocations");
            DropIndex("dbo.PurchaseOrders", new[] { "PurchaseOrderShippingLocationSdbId" });
            DropColumn("dbo.PurchaseOrders", "PurchaseOrderShippingLocationSdbId");
        }
    }
}
