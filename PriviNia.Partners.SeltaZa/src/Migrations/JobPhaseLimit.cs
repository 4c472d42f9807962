namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class JobPhaseLimit : DbMigration
    {
        public override void Up()
        {
            // Existing values longer than 10 or 3 characters make this alter fail. Nothing here
            // shortens them, so such rows have to be shortened before the migration runs.
            AlterColumn("dbo.JobPhases", "JobNumber", c => c.String(maxLength: 10));
            AlterColumn("dbo.JobPhases", "CostType", c => c.String(maxLength: 3));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.JobPhases", "CostType", c => c.String());
            AlterColumn("dbo.JobPhases", "JobNumber", c => c.String());
        }
    }
}
