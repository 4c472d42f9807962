using System;
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.Selrotix.Migrations
{
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class CreateProjectItemsContractItems : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ContractItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        company = c.String(maxLength: 128),
                        projectNumber = c.String(nullable: false, maxLength: 128),
                        contractNumber = c.String(nullable: false, maxLength: 128),
                        seq = c.String(nullable: false, maxLength: 128),
                        oriQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        oriAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        oriCmAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remAmtBase = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remItemAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        cbPhase = c.String(maxLength: 128),
                        jobCostAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        jcReqAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        JCCDepartment = c.String(maxLength: 128),
                        CurrentContractStatus = c.Int(nullable: false),
                        CreatedAtUtc = c.DateTime(nullable: false),
                        UpdatedAtUtc = c.DateTime(nullable: false),
                        ETag = c.String(),
                        CompanyItem = c.Int(nullable: false),
                        VpTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.ProjectItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        company = c.Int(nullable: false),
                        projectNumber = c.String(nullable: false, maxLength: 128),
                        name = c.String(maxLength: 128),
                        contractNumber = c.String(nullable: false, maxLength: 128),
                        uomCode = c.String(maxLength: 128),
                        seq = c.Decimal(nullable: false, precision: 18, scale: 2),
                        oriQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        oriAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        oriCmAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remAmtBase = c.Decimal(nullable: false, precision: 18, scale: 2),
                        remItemAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        itemContractStatus = c.String(maxLength: 128),
                        type = c.Boolean(nullable: false),
                        CBPhase = c.String(maxLength: 128),
                        jobCostAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        costComm = c.Decimal(nullable: false, precision: 18, scale: 2),
                        costCommRev = c.Decimal(nullable: false, precision: 18, scale: 2),
                        contractDate = c.DateTime(),
                        JBBudgetID = c.Int(),
                        JBProjectId = c.Int(),
                        projectStartDate = c.DateTime(),
                        projectEstimateEndDate = c.DateTime(),
                        JBBillingGroupId = c.Int(),
                        JBBillingAddress = c.Long(),
                        CreatedAtUtc = c.DateTime(nullable: false),
                        UpdatedAtUtc = c.DateTime(nullable: false),
                        ETag = c.String(),
                        VpTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.Jobs", "PayTerms", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "PayTerms");
            DropTable("dbo.ProjectItems");
            DropTable("dbo.ContractItems");
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id => "201609091916339_CreateProjectItemsContractItems";

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source => null;

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target => Resources.GetString("Target");
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(CreateProjectItemsContractItems));
        
    }
}
