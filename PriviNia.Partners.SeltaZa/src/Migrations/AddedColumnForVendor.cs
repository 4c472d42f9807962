/*
 * Adds four nullable string columns to the Vendors table on upgrade and removes them on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedColumnForVendor : DbMigration
    {
        public override void Up()
        {
            // Each column is nullable, so existing vendor rows take null instead of needing a
            // default value.
            AddColumn("dbo.Vendors", "OurAccountNumber", c => c.String());
            AddColumn("dbo.Vendors", "FedIdNumber", c => c.String());
            AddColumn("dbo.Vendors", "Status", c => c.String());
            AddColumn("dbo.Vendors", "HoldFlag", c => c.String());
        }
        
        public override void Down()
        {
            // Drops run in reverse order of the adds, and any values held in these columns are
            // lost.
            DropColumn("dbo.Vendors", "HoldFlag");
            DropColumn("dbo.Vendors", "Status");
            DropColumn("dbo.Vendors", "FedIdNumber");
            DropColumn("dbo.Vendors", "OurAccountNumber");
        }
    }
}
