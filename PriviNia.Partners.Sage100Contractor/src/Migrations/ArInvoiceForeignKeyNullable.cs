namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class ArInvoiceForeignKeyNullable : DbMigration
    {
        public override void Up()
        {
            // The key and index on ArInvoice_Id are dropped before the column type changes and
            // rebuilt on the altered column afterwards.
            DropForeignKey("dbo.ArInvoiceLines", "ArInvoice_Id", "dbo.ArInvoices");
            DropIndex("dbo.ArInvoiceLines", new[] { "ArInvoice_Id" });
            AlterColumn("dbo.ArInvoiceLines", "ArInvoice_Id", c => c.Int());
            CreateIndex("dbo.ArInvoiceLines", "ArInvoice_Id");
            AddForeignKey("dbo.ArInvoiceLines", "ArInvoice_Id", "dbo.ArInvoices", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ArInvoiceLines", "ArInvoice_Id", "dbo.ArInvoices");
            DropIndex("dbo.ArInvoiceLines", new[] { "ArInvoice_Id" });
            // Down fails while any line still has a null ArInvoice_Id.
            AlterColumn("dbo.ArInvoiceLines", "ArInvoice_Id", c => c.Int(nullable: false));
            CreateIndex("dbo.ArInvoiceLines", "ArInvoice_Id");
            // Down restores cascade delete, which Up leaves off.
            AddForeignKey("dbo.ArInvoiceLines", "ArInvoice_Id", "dbo.ArInvoices", "ServiceDbId", cascadeDelete: true);
        }
    }
}
