/*
 * Adds a nullable text column ProjectNumber to PmDrawingLogs, and downgrade drops it along with
 * whatever values were stored.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProjectNumberNeeded : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmDrawingLogs", "ProjectNumber", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PmDrawingLogs", "ProjectNumber");
        }
    }
}
