namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class InvTotal_On_AP_Header : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "EMGroup", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "ExcludeTaxes", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceLineVps", "POCo", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceVps", "InvTotal", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.ApInvoiceVps", "CMCo", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceVps", "CMAcct", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceVps", "HoldCode", c => c.String());
            AddColumn("dbo.ApInvoiceVps", "SeparatePay", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.ApInvoiceVps", "ValidationPassed");
            DropColumn("dbo.ApInvoiceVps", "ValidationFailed");
            DropColumn("dbo.ApInvoiceVps", "ValidationNA");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ApInvoiceVps", "ValidationNA", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceVps", "ValidationFailed", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceVps", "ValidationPassed", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.ApInvoiceVps", "SeparatePay");
            DropColumn("dbo.ApInvoiceVps", "HoldCode");
            DropColumn("dbo.ApInvoiceVps", "CMAcct");
            DropColumn("dbo.ApInvoiceVps", "CMCo");
            DropColumn("dbo.ApInvoiceVps", "InvTotal");
            DropColumn("dbo.ApInvoiceLineVps", "POCo");
            DropColumn("dbo.ApInvoiceLineVps", "ExcludeTaxes");
            DropColumn("dbo.ApInvoiceLineVps", "EMGroup");
        }
    }
}
