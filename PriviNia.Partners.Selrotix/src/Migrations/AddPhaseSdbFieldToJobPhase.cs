/*
 * Links job phases to phases through a nullable integer column that gets an index and a foreign
 * key to the phases table; Down reverses each step.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddPhaseSdbFieldToJobPhase : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JobPhases", "PhaseSdbId", c => c.Int());
            CreateIndex("dbo.JobPhases", "PhaseSdbId");
            AddForeignKey("dbo.JobPhases", "PhaseSdbId", "dbo.Phases", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Dropping the constraint first frees the column so the later column drop can succeed.
            DropForeignKey("dbo.JobPhases", "PhaseSdbId", "dbo.Phases");
            DropIndex("dbo.JobPhases", new[] { "PhaseSdbId" });
            DropColumn("dbo.JobPhases", "PhaseSdbId");
        }
    }
}
