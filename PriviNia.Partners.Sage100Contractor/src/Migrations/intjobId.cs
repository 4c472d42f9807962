/*
 * Turns JobPhases.JobId from text into a required integer, and back in Down.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class intjobId : DbMigration
    {
        public override void Up()
        {
            // Fails unless every existing JobId is present and converts to an integer.
            AlterColumn("dbo.JobPhases", "JobId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.JobPhases", "JobId", c => c.String());
        }
    }
}
