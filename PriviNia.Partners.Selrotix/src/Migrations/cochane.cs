/*
 * Adds PCO and VendorGroup columns to PendingChangeOrders; Down drops them in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class cochane : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PendingChangeOrders", "PCO", c => c.String());
            // Unlike PCO, which c.String() leaves nullable, VendorGroup is required.
            AddColumn("dbo.PendingChangeOrders", "VendorGroup", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.PendingChangeOrders", "VendorGroup");
            DropColumn("dbo.PendingChangeOrders", "PCO");
        }
    }
}
