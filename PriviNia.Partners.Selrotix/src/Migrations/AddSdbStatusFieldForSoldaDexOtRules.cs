/*
 * Adds a nullable text column SdbStatus to TimeEntries on upgrade, and drops it along with any
 * stored values on downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSdbStatusFieldForSoldaDexOtRules : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TimeEntries", "SdbStatus", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TimeEntries", "SdbStatus");
        }
    }
}
