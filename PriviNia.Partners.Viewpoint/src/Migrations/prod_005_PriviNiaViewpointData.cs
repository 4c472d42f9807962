#pragma warning disable 1591

namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class prod_005_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(prod_005_PriviNiaViewpointData));
        
        string IMigrationMetadata.Id
        {
            get { return "201510292007302_prod_005_PriviNiaViewpointData"; }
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
                "dbo.CompanyGroupConfigurations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        CompanyId = c.Int(nullable: false),
                        CustomerGroupId = c.Int(nullable: false),
                        ProcessStatusId = c.Int(nullable: false),
                        RateClassId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => new { t.OrganizationId, t.CompanyId }, unique: true, name: "IX_CompanyGroupConfiguration_OrganizationId_CompanyId");
            
            AddColumn("dbo.Equipments", "EmployeeKeyID", c => c.Int());
            AddColumn("dbo.Equipments", "JobKeyID", c => c.Int());
            AddColumn("dbo.Jobs", "CustomerKeyId", c => c.Int());
        }
        
        public override void Down()
        {
            DropIndex("dbo.CompanyGroupConfigurations", "IX_CompanyGroupConfiguration_OrganizationId_CompanyId");
            DropColumn("dbo.Jobs", "CustomerKeyId");
            DropColumn("dbo.Equipments", "JobKeyID");
            DropColumn("dbo.Equipments", "EmployeeKeyID");
            DropTable("dbo.CompanyGroupConfigurations");
        }
    }
}
