namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApInvoiceExposeVendorAndJobNumberNullableVendorFK : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("dbo.ApInvoiceVps", "VendorId", "dbo.Vendors");
            DropIndex("dbo.ApInvoiceVps", new[] { "VendorId" });
            AddColumn("dbo.ApInvoiceLineVps", "JobCode", c => c.String());
            AddColumn("dbo.ApInvoiceVps", "VendorNumber", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceVps", "VendorId", c => c.Int());
            CreateIndex("dbo.ApInvoiceVps", "VendorId");
            AddForeignKey("dbo.ApInvoiceVps", "VendorId", "dbo.Vendors", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ApInvoiceVps", "VendorId", "dbo.Vendors");
            DropIndex("dbo.ApInvoiceVps", new[] { "VendorId" });
            AlterColumn("dbo.ApInvoiceVps", "VendorId", c => c.Int(nullable: false));
            DropColumn("dbo.ApInvoiceVps", "VendorNumber");
            DropColumn("dbo.ApInvoiceLineVps", "JobCode");
            CreateIndex("dbo.ApInvoiceVps", "VendorId");
            AddForeignKey("dbo.ApInvoiceVps", "VendorId", "dbo.Vendors", "ServiceDbId", cascadeDelete: true);
        }
    }
}
