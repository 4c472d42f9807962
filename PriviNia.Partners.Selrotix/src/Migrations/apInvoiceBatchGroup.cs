namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class apInvoiceBatchGroup : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceVps", "BatchGroup", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "BatchGroup");
        }
    }
}
