namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public class JobsCostCodes_RemoveJunction : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(JobsCostCodes_RemoveJunction));
        
        string IMigrationMetadata.Id
        {
            get { return "201711071538111_JobsCostCodes_RemoveJunction"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropForeignKey("dbo.JobsCostCodes", "JobId", "dbo.Jobs");
            DropForeignKey("dbo.JobsCostCodes", "CostCodeId", "dbo.CostCodes");
            DropIndex("dbo.JobsCostCodes", new[] { "JobId" });
            DropIndex("dbo.JobsCostCodes", new[] { "CostCodeId" });
            DropTable("dbo.JobsCostCodes");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.JobsCostCodes",
                c => new
                    {
                        JobId = c.Int(nullable: false),
                        CostCodeId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.JobId, t.CostCodeId });
            
            CreateIndex("dbo.JobsCostCodes", "CostCodeId");
            CreateIndex("dbo.JobsCostCodes", "JobId");
            AddForeignKey("dbo.JobsCostCodes", "CostCodeId", "dbo.CostCodes", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.JobsCostCodes", "JobId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
        }
    }
}
