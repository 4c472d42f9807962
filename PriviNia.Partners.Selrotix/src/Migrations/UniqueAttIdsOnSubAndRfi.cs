/*
 * Adds a nullable string UniqueAttchID column to both dbo.PmRequestForInfoes and dbo.Submittals,
 * and Down drops both.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UniqueAttIdsOnSubAndRfi : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmRequestForInfoes", "UniqueAttchID", c => c.String());
            AddColumn("dbo.Submittals", "UniqueAttchID", c => c.String());
        }
        
        public override void Down()
        {
            // Drops in reverse order of Up, so Submittals goes first, and stored values are lost.
            DropColumn("dbo.Submittals", "UniqueAttchID");
            DropColumn("dbo.PmRequestForInfoes", "UniqueAttchID");
        }
    }
}
