/*
 * Changes the Status column of PurchaseOrderChangeOrders from a string to a required integer, and
 * Down changes it back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SubcontractAndPoChangeOrders : DbMigration
    {
        public override void Up()
        {
            // Every existing Status value must convert to an integer and none may be NULL, or this
            // change fails.
            AlterColumn("dbo.PurchaseOrderChangeOrders", "Status", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.PurchaseOrderChangeOrders", "Status", c => c.String());
        }
    }
}
