/*
 * Drops the VendorGroup column from dbo.PmFirmContacts, and Down recreates it as a non-null int
 * without the values it held.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemoveOtherGroup : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.PmFirmContacts", "VendorGroup");
        }
        
        public override void Down()
        {
            AddColumn("dbo.PmFirmContacts", "VendorGroup", c => c.Int(nullable: false));
        }
    }
}
