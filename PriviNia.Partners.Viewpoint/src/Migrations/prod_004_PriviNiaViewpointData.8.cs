namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(prod_004_PriviNiaViewpointData));
        
        string IMigrationMetadata.Id {
            get { return "202101270000000_prod_004_PriviNiaViewpointData"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.VendorPaymentTerms",
                c => new
                    {
                        VendorPaymentTermID = c.Int(nullable: false, identity: true),
                        VendorCompanyID = c.String(maxLength: 10, unicode: false),
                        VendorID = c.Int(nullable: false),
                        PaymentTermCode = c.String(nullable: false, maxLength: 20, unicode: false),
                        PaymentTermDueDays = c.Int(),
                        PaymentTermDiscountDays = c.Int(),
                        PaymentTermDiscountRate = c.Decimal(precision: 18, scale: 2),
                        PaymentTermRequiresPO = c.Boolean(nullable: false),
                        PaymentTermTerms = c.String(unicode: false),
                        IsActive = c.Boolean(nullable: false),
                        CreationTS = c.DateTime(nullable: false),
                        LastUpd = c.DateTime(),
                        UserName = c.String(nullable: false, maxLength: 128, unicode: false),
                    })
                .PrimaryKey(t => t.VendorPaymentTermID);
            
            CreateTable(
                "dbo.VendorPO",
                c => new
                    {
                        POID = c.Int(nullable: false, identity: true),
                        VendorCompanyID = c.String(maxLength: 10, unicode: false),
                        VendorID = c.Int(nullable: false),
                        PO = c.String(nullable: false, maxLength: 30, unicode: false),
                        PODate = c.DateTime(nullable: false),
                        POPayTerms = c.String(maxLength: 10, unicode: false),
                        JCCo = c.Int(),
                        Job = c.String(maxLength: 200, unicode: false),
                        DateClosed = c.DateTime(),
                        APRef = c.String(maxLength: 30, unicode: false),
                        Description = c.String(unicode: false),
                        ShipVia = c.String(maxLength: 10, unicode: false),
                        VPOShipAddressID = c.Int(),
                        POVendorShipAddress = c.String(maxLength: 60, unicode: false),
                        OrderedBy = c.String(maxLength: 30, unicode: false),
                        CreatedBy = c.String(maxLength: 30, unicode: false),
                        DateOpened = c.DateTime(),
                        UserName = c.String(nullable: false, maxLength: 128, unicode: false),
                        CreationTS = c.DateTime(nullable: false),
                        LastUpd = c.DateTime(),
                    })
                .PrimaryKey(t => t.POID);
            
            CreateTable(
                "dbo.VendorPOItem",
                c => new
                    {
                        VPOItemID = c.Int(nullable: false, identity: true),
                        VendorCompanyID = c.String(maxLength: 10, unicode: false),
                        POID = c.Int(nullable: false),
                        POItem = c.Int(nullable: false),
                        ItemType = c.Int(nullable: false),
                        Job = c.String(maxLength: 401, unicode: false),
                        Description = c.String(unicode: false),
                        TaxAmount = c.Decimal(precision: 18, scale: 2),
                        TotalCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaterialOption = c.Int(),
                        CreationTS = c.DateTime(nullable: false),
                        LastUpd = c.DateTime(),
                        UserName = c.String(nullable: false, maxLength: 128, unicode: false),
                    })
                .PrimaryKey(t => t.VPOItemID);
        }
        
        public override void Down()
        {
            throw new NotSupportedException("Scaffolded migration : prod_004_PriviNiaViewpointData");
        }
    }
}
