namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApTransactionTablesAndApInvLineExtId : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ApInvHeaders",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        InvDate = c.DateTime(),
                        InvDesc = c.String(maxLength: 2500),
                        Invoice = c.String(nullable: false, maxLength: 30),
                        Supplier = c.Int(nullable: false),
                        SupplierName = c.String(maxLength: 60),
                        Country = c.Int(nullable: false),
                        DueDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id, clustered: false)
                .Index(t => t.InvDate, clustered: true);
            
            CreateTable(
                "dbo.ApInvLines",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        KeyId = c.Int(nullable: false),
                        ApTransId = c.Long(nullable: false),
                        ExtQueKey = c.Long(),
                        ExtRefId = c.String(nullable: false, maxLength: 60, defaultValueSql:"(NEXT VALUE FOR dbo.GlobalKeys)"),
                        LineAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CGCC = c.String(maxLength: 60),
                        AccountCode = c.String(nullable: false, maxLength: 30),
                        ViewpointMessage = c.String(maxLength: 2000),
                    })
                .PrimaryKey(t => t.Id, clustered: false)
                .Index(t => t.KeyId, clustered: true)
                .Index(t => t.ApTransId, unique: true);
            
            CreateTable(
                "dbo.ApInvViewpointResponse",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        GlCo = c.Int(nullable: false),
                        Supplier = c.Int(nullable: false),
                        Job1099Country = c.Int(nullable: false),
                        Reference = c.String(nullable: false, maxLength: 30),
                        GlAccount = c.String(nullable: false, maxLength: 30),
                        ApTrans = c.Int(nullable: false),
                        Success = c.Int(nullable: false),
                        Message = c.String(nullable: false, maxLength: 1000),
                        ApTransactionBatchReportSequence = c.Int(nullable: false),
                        ReturnValue = c.String(nullable: false, maxLength: 64),
                        ApprovalTime = c.DateTime(),
                        BatchId = c.String(nullable: false, maxLength: 64),
                        Batch = c.Int(nullable: false),
                        BatchSequence = c.Int(nullable: false),
                        BatchTableSeq = c.Int(nullable: false),
                        ApInvHeader_Id = c.Long(),
                        ApInvLine_Id = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ApInvHeaders", t => t.ApInvHeader_Id)
                .ForeignKey("dbo.ApInvLines", t => t.ApInvLine_Id)
                .Index(t => t.ApInvHeader_Id)
                .Index(t => t.ApInvLine_Id);
            
            CreateTable(
                "dbo.ApTransHeaders",
                c => new
                    {
                        ApTransId = c.Long(nullable: false, identity: true),
                        KeyCo = c.Int(nullable: false),
                        KeyMonth = c.Int(nullable: false),
                        KeyTrans = c.Int(nullable: false),
                        Supplier = c.Int(nullable: false),
                        Country = c.Int(nullable: false),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2, defaultValue:0),
                        Payment = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Hold = c.String(maxLength: 1),
                        PayControl = c.String(maxLength: 10),
                        PayGroup = c.String(maxLength: 10),
                        PayOverrideReason = c.String(maxLength: 10),
                        ApprovalTime = c.DateTime(precision: 7),
                    })
                .PrimaryKey(t => t.ApTransId)
                .Index(t => t.KeyCo)
                .Index(t => t.KeyMonth)
                .Index(t => t.KeyTrans);
            
            CreateTable(
                "dbo.ApTransLines",
                c => new
                    {
                        ApTransId = c.Long(nullable: false),
                        LineSeq = c.Int(nullable: false),
                        GlCo = c.Int(nullable: false),
                        Description = c.String(maxLength: 30),
                        GlAccount = c.String(maxLength: 30),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2, defaultValue:0),
                        InvoiceNumber = c.String(nullable: false, maxLength: 30),
                    })
                .PrimaryKey(t => new { t.ApTransId, t.LineSeq })
                .Index(t => t.InvoiceNumber, unique: true, name: "IX_UNIQ")
                .Index(t => t.GlCo)
                .Index(t => t.ApTransId);
            
            CreateTable(
                "dbo.ApTransViewpointResponses",
                c => new
                    {
                        ApTransId = c.Long(nullable: false),
                        GlCo = c.Int(nullable: false),
                        Supplier = c.Int(nullable: false),
                        Job1099Country = c.Int(nullable: false),
                        Reference = c.String(nullable: false, maxLength: 30),
                        GlAccount = c.String(nullable: false, maxLength: 30),
                        ApTrans = c.Int(nullable: false),
                        Success = c.Int(nullable: false),
                        Message = c.String(nullable: false, maxLength: 1000),
                        ApTransactionBatchReportSequence = c.Int(nullable: false),
                        ReturnValue = c.String(nullable: false, maxLength: 64),
                        ApprovalTime = c.DateTime(),
                        BatchId = c.String(nullable: false, maxLength: 64),
                        Batch = c.Int(nullable: false),
                        BatchSequence = c.Int(nullable: false),
                        BatchTableSeq = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ApTransId)
                .ForeignKey("dbo.ApTransHeaders", t => t.ApTransId)
                .Index(t => t.ApTransId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ApInvViewpointResponse", "ApInvLine_Id", "dbo.ApInvLines");
            DropForeignKey("dbo.ApInvViewpointResponse", "ApInvHeader_Id", "dbo.ApInvHeaders");
            DropForeignKey("dbo.ApTransViewpointResponses", "ApTransId", "dbo.ApTransHeaders");
            DropIndex("dbo.ApTransViewpointResponses", new[] { "ApTransId" });
            DropIndex("dbo.ApInvViewpointResponse", new[] { "ApInvLine_Id" });
            DropIndex("dbo.ApInvViewpointResponse", new[] { "ApInvHeader_Id" });
            DropIndex("dbo.ApInvLines", new[] { "ApTransId" });
            DropIndex("dbo.ApInvLines", new[] { "KeyId" });
            DropIndex("dbo.ApInvHeaders", new[] { "InvDate" });
            DropTable("dbo.ApTransViewpointResponses");
            DropTable("dbo.ApTransLines");
            DropTable("dbo.ApTransHeaders");
            DropTable("dbo.ApInvViewpointResponse");
            DropTable("dbo.ApInvLines");
            DropTable("dbo.ApInvHeaders");
        }
    }
}
