/*
 * Moves the link between jobs and master contracts. Up replaces MasterContracts.JobSdbId with
 * Jobs.MasterContractSdbId, keyed to MasterContracts.ServiceDbId, and adds an unkeyed
 * Jobs.MasterContractKeyId, while Down reverses this. No values are copied, so existing links are
 * lost.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RelationshipWasWrongMCtoJM : DbMigration
    {
        public override void Up()
        {
            // The key and index are removed before the column drop at the end, which would fail
            // while they still reference the column.
            DropForeignKey("dbo.MasterContracts", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.MasterContracts", new[] { "JobSdbId" });
            AddColumn("dbo.Jobs", "MasterContractKeyId", c => c.Int());
            AddColumn("dbo.Jobs", "MasterContractSdbId", c => c.Int());
            CreateIndex("dbo.Jobs", "MasterContractSdbId");
            AddForeignKey("dbo.Jobs", "MasterContractSdbId", "dbo.MasterContracts", "ServiceDbId");
            DropColumn("dbo.MasterContracts", "JobSdbId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.MasterContracts", "JobSdbId", c => c.Int());
            DropForeignKey("dbo.Jobs", "MasterContractSdbId", "dbo.MasterContracts");
            DropIndex("dbo.Jobs", new[] { "MasterContractSdbId" });
            DropColumn("dbo.Jobs", "MasterContractSdbId");
            DropColumn("dbo.Jobs", "MasterContractKeyId");
            CreateIndex("dbo.MasterContracts", "JobSdbId");
            AddForeignKey("dbo.MasterContracts", "JobSdbId", "dbo.Jobs", "ServiceDbId");
        }
    }
}
