/*
 * Replaces the requesting firm key column on dbo.PmRequestForInfoes with a new non-nullable int
 * column, and Down restores the old column and drops the new one.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FirmIssues : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirmInfoKeyId", c => c.Int(nullable: false));
            // Stored values are lost here because none are carried over.
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirmKeyId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirmKeyId", c => c.Int(nullable: false));
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirmInfoKeyId");
        }
    }
}
