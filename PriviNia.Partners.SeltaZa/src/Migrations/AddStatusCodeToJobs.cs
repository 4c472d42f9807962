/*
 * Adds a string column StatusCode to dbo.Jobs on upgrade and removes it again on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddStatusCodeToJobs : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "StatusCode", c => c.String());
        }
        
        public override void Down()
        {
            // Dropping the column discards any status codes stored in it.
            DropColumn("dbo.Jobs", "StatusCode");
        }
    }
}
