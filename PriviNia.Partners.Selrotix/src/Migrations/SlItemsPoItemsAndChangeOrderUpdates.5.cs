namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.PoItems", "PhysicalItemId", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PoItems", "Conv", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PhysicalItems", "BomItem", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ChangeOrderPos", "Seq", c => c.Int(nullable: false));
            AddColumn("dbo.ChangeOrderPos", "AddCostEst", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ChangeOrderPos", "GST_Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ChangeOrderPos", "PST_Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ChangeOrderPos", "TaxAmount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ChangeOrderPos", "PackingSlip", c => c.String(maxLength: 15, unicode: false));
            CreateTable(
                "dbo.SLItems",
                c => new
                    {
                        SLItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SL = c.String(nullable: false, maxLength: 15, unicode: false),
                        Mth = c.DateTime(nullable: false),
                        ActDate = c.DateTime(nullable: false),
                        INCo = c.Int(nullable: false),
                        POCo = c.Int(nullable: false),
                        PO = c.String(nullable: false, maxLength: 30, unicode: false),
                        POItem = c.Int(nullable: false),
                        JCCo = c.Int(nullable: false),
                        Job = c.String(nullable: false, maxLength: 10, unicode: false),
                        Phase = c.String(nullable: false, maxLength: 20, unicode: false),
                        PhaseGroup = c.Int(nullable: false),
                        CT = c.String(maxLength: 10, unicode: false),
                        Description = c.String(maxLength: 30, unicode: false),
                        Units = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UM = c.String(maxLength: 3, unicode: false),
                        Unit_Price = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ECM = c.String(maxLength: 1, unicode: false),
                        PECM = c.String(maxLength: 1, unicode: false),
                        Phase_Phase = c.String(maxLength: 20, unicode: false),
                        PhysicalItemId = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExportDate = c.DateTime(),
                        ExportBatch = c.Int(),
                    })
                .PrimaryKey(t => t.SLItem);
            
            CreateTable(
                "dbo.SLs",
                c => new
                    {
                        SL = c.String(nullable: false, maxLength: 15, unicode: false),
                        Mth = c.DateTime(nullable: false),
                        Description = c.String(maxLength: 30, unicode: false),
                        SLAmt = c.Decimal(precision: 18, scale: 2),
                        TaxAmount = c.Decimal(precision: 18, scale: 2),
                        SLItemExportAmountTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExportDate = c.DateTime(),
                        ExportBatch = c.Int(),
                    })
                .PrimaryKey(t => t.SL);
        }
        
        public override void Down()
        {
            DropTable("dbo.SLs");
            DropTable("dbo.SLItems");
            DropColumn("dbo.ChangeOrderPos", "PackingSlip");
            DropColumn("dbo.ChangeOrderPos", "TaxAmount");
            DropColumn("dbo.ChangeOrderPos", "PST_Amount");
            DropColumn("dbo.ChangeOrderPos", "GST_Amount");
            DropColumn("dbo.ChangeOrderPos", "AddCostEst");
            DropColumn("dbo.ChangeOrderPos", "Seq");
            DropColumn("dbo.PhysicalItems", "BomItem");
            DropColumn("dbo.PoItems", "Conv");
            DropColumn("dbo.PoItems", "PhysicalItemId");
        }
    }
}
