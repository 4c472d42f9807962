/*
 * Links job phases to jobs via a new nullable, indexed JobSdbId foreign key; Down reverses the
 * steps.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FKToJobOnJobPhases : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JobPhases", "JobSdbId", c => c.Int());
            CreateIndex("dbo.JobPhases", "JobSdbId");
            // A phase with a job must then point at an existing Jobs.ServiceDbId.
            AddForeignKey("dbo.JobPhases", "JobSdbId", "dbo.Jobs", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Key and index go first, since the column cannot be dropped while they depend on it.
            DropForeignKey("dbo.JobPhases", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.JobPhases", new[] { "JobSdbId" });
            DropColumn("dbo.JobPhases", "JobSdbId");
        }
    }
}
