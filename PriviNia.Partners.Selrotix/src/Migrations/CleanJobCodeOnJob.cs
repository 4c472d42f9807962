/*
 * Adds a CleanJobCode string column to Jobs, and Down removes it again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CleanJobCodeOnJob : DbMigration
    {
        public override void Up()
        {
            // String() with no options gives a nullable column, so existing rows simply hold NULL.
            AddColumn("dbo.Jobs", "CleanJobCode", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "CleanJobCode");
        }
    }
}
