/*
 * Replaces the JobId column on ApInvoices with a nullable JobSdbId column, indexed and keyed to
 * Jobs.ServiceDbId.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddJobToApInvoice : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoices", "JobSdbId", c => c.Int());
            CreateIndex("dbo.ApInvoices", "JobSdbId");
            AddForeignKey("dbo.ApInvoices", "JobSdbId", "dbo.Jobs", "ServiceDbId");
            // Nothing copies JobId values into JobSdbId, so the old job values are lost.
            DropColumn("dbo.ApInvoices", "JobId");
        }
        
        public override void Down()
        {
            // Down re-adds JobId empty and does not restore its values.
            AddColumn("dbo.ApInvoices", "JobId", c => c.Int());
            DropForeignKey("dbo.ApInvoices", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.ApInvoices", new[] { "JobSdbId" });
            DropColumn("dbo.ApInvoices", "JobSdbId");
        }
    }
}
