namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddTimberlineModels : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTimberlineModels));
        
        string IMigrationMetadata.Id
        {
            get { return "201809241905556_AddTimberlineModels"; }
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
                "dbo.Sage300CreReferences",
                c => new
                    {
                        Sage300CreReferenceID = c.Guid(nullable: false, identity: true),
                        SyncDateTime = c.DateTime(nullable: false),
                        Key1 = c.String(nullable: false),
                        IntacctVendorId = c.String(),
                        IntacctBillKey = c.String(),
                        IntacctBillQty = c.Int(),
                        IntacctBillPrice = c.Decimal(precision: 18, scale: 2),
                        IntacctBillCost = c.Decimal(precision: 18, scale: 2),
                        IntacctBillRemaining = c.Decimal(precision: 18, scale: 2),
                        IntacctARKey = c.String(),
                        IntacctARQty = c.Int(),
                        IntacctARPrice = c.Decimal(precision: 18, scale: 2),
                        IntacctARExtended = c.Decimal(precision: 18, scale: 2),
                        IntacctARRemaining = c.Decimal(precision: 18, scale: 2),
                        IntacctGlBatchKey = c.String(),
                        IntacctGlEntry = c.Int(),
                        IntacctDistributionKey = c.String(),
                        IntacctAdQty = c.Int(),
                        IntacctAdPrice = c.Decimal(precision: 18, scale: 2),
                        IntacctAdCost = c.Decimal(precision: 18, scale: 2),
                        IntacctAdRemaining = c.Decimal(precision: 18, scale: 2),
                        ModelId = c.Guid(nullable: false),
                        Db = c.Byte(nullable: false),
                        Kind = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => t.Sage300CreReferenceID);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Sage300CreReferences");
        }
    }
}
