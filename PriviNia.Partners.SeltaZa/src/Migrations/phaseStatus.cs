/*
 * Adds a nullable text Status column to JobPhases on upgrade and removes it on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class phaseStatus : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JobPhases", "Status", c => c.String());
        }
        
        public override void Down()
        {
            // Any status values stored in the column are lost.
            DropColumn("dbo.JobPhases", "Status");
        }
    }
}
