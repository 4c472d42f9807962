/*
 * Adds a nullable integer InsertOrder column to the purchase order item and subcontract item
 * tables, and removes both on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddingOrderingField : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PurchaseOrderItems", "InsertOrder", c => c.Int());
            AddColumn("dbo.SubcontractItems", "InsertOrder", c => c.Int());
        }
        
        public override void Down()
        {
            // Drops in the reverse order of Up.
            DropColumn("dbo.SubcontractItems", "InsertOrder");
            DropColumn("dbo.PurchaseOrderItems", "InsertOrder");
        }
    }
}
