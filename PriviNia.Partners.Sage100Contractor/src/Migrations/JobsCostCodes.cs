namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public class JobsCostCodes : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(JobsCostCodes));
        
        string IMigrationMetadata.Id
        {
            get { return "201711032003595_JobsCostCodes"; }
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
            CreateTable(
                "dbo.JobsCostCodes",
                c => new
                    {
                        JobId = c.Int(nullable: false),
                        CostCodeId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.JobId, t.CostCodeId })
                .ForeignKey("dbo.Jobs", t => t.JobId, cascadeDelete: true)
                .ForeignKey("dbo.CostCodes", t => t.CostCodeId, cascadeDelete: true)
                .Index(t => t.JobId)
                .Index(t => t.CostCodeId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.JobsCostCodes", "CostCodeId", "dbo.CostCodes");
            DropForeignKey("dbo.JobsCostCodes", "JobId", "dbo.Jobs");
            DropIndex("dbo.JobsCostCodes", new[] { "CostCodeId" });
            DropIndex("dbo.JobsCostCodes", new[] { "JobId" });
            DropTable("dbo.JobsCostCodes");
        }
    }
}
