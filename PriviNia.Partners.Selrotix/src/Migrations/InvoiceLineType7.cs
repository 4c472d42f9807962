namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class InvoiceLineType7 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InvoiceLineType7));
        
        string IMigrationMetadata.Id
        {
            get { return "201902131805268_InvoiceLineType7"; }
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
            AddColumn("dbo.ApInvoiceLineVps", "BurdenUnitCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ApInvoiceLineVps", "MaterialGroup", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "Sl", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "SlItem", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "Retainage", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ApInvoiceLineVps", "Discount", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ApInvoiceLineVps", "MiscYN", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "MiscAmount", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ApInvoiceVps", "PrePaidYN", c => c.String(maxLength: 1));
            AddColumn("dbo.ApInvoiceVps", "PrePaidMonth", c => c.DateTime());
            AddColumn("dbo.ApInvoiceVps", "PrePaidDate", c => c.DateTime());
            AddColumn("dbo.ApInvoiceVps", "PrePaidCheck", c => c.String(maxLength: 10));
            AddColumn("dbo.ApInvoiceVps", "PrePaidSequence", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "PrePaidSequence");
            DropColumn("dbo.ApInvoiceVps", "PrePaidCheck");
            DropColumn("dbo.ApInvoiceVps", "PrePaidDate");
            DropColumn("dbo.ApInvoiceVps", "PrePaidMonth");
            DropColumn("dbo.ApInvoiceVps", "PrePaidYN");
            DropColumn("dbo.ApInvoiceLineVps", "MiscAmount");
            DropColumn("dbo.ApInvoiceLineVps", "MiscYN");
            DropColumn("dbo.ApInvoiceLineVps", "Discount");
            DropColumn("dbo.ApInvoiceLineVps", "Retainage");
            DropColumn("dbo.ApInvoiceLineVps", "SlItem");
            DropColumn("dbo.ApInvoiceLineVps", "Sl");
            DropColumn("dbo.ApInvoiceLineVps", "MaterialGroup");
            DropColumn("dbo.ApInvoiceLineVps", "BurdenUnitCost");
        }
    }
}
