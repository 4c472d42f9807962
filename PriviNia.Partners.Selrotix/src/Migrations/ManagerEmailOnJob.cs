/*
 * Adds a nullable string column ProjectManagerEmail to dbo.Jobs, and Down drops it, discarding any
 * stored values.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ManagerEmailOnJob : DbMigration
    {
        public override void Up()
        {
            // Existing rows get NULL.
            AddColumn("dbo.Jobs", "ProjectManagerEmail", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "ProjectManagerEmail");
        }
    }
}
