/*
 * Links job phases to master contracts through a nullable integer column, indexed and guarded by a
 * foreign key; Down removes these in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddContractIdToJobPhase : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JobPhases", "Contract_ServiceDbId", c => c.Int());
            CreateIndex("dbo.JobPhases", "Contract_ServiceDbId");
            AddForeignKey("dbo.JobPhases", "Contract_ServiceDbId", "dbo.MasterContracts", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The constraint is dropped first because the column cannot be dropped while a foreign
            // key still refers to it.
            DropForeignKey("dbo.JobPhases", "Contract_ServiceDbId", "dbo.MasterContracts");
            DropIndex("dbo.JobPhases", new[] { "Contract_ServiceDbId" });
            DropColumn("dbo.JobPhases", "Contract_ServiceDbId");
        }
    }
}
