namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddingECMToApLines : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Ecm", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "Ecm");
        }
    }
}
