namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApInvoiceVpValidationProps : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceVps", "ValidationPassed", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceVps", "ValidationFailed", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceVps", "ValidationNA", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "ValidationNA");
            DropColumn("dbo.ApInvoiceVps", "ValidationFailed");
            DropColumn("dbo.ApInvoiceVps", "ValidationPassed");
        }
    }
}
