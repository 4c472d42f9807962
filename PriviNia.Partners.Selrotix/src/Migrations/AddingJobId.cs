/*
 * Adds a nullable JobSdbId column to dbo.MasterContracts, indexes it and links it to
 * dbo.Jobs.ServiceDbId; Down undoes each step in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddingJobId : DbMigration
    {
        public override void Up()
        {
            // Nullable, so existing contract rows stay valid without a job.
            AddColumn("dbo.MasterContracts", "JobSdbId", c => c.Int());
            CreateIndex("dbo.MasterContracts", "JobSdbId");
            AddForeignKey("dbo.MasterContracts", "JobSdbId", "dbo.Jobs", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.MasterContracts", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.MasterContracts", new[] { "JobSdbId" });
            DropColumn("dbo.MasterContracts", "JobSdbId");
        }
    }
}
