namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class RefactorArInvoiceNames : DbMigration
    {
        public override void Up()
        {
            RenameTable(name: "dbo.SageARInvoiceLines", newName: "ArInvoiceLines");
            RenameTable(name: "dbo.SageARInvoices", newName: "ArInvoices");
            // Renaming tables keeps index names, so IX_ARInvoice_Id is dropped and rebuilt as
            // IX_ArInvoice_Id to match the new casing.
            DropIndex("dbo.ArInvoiceLines", new[] { "ARInvoice_Id" });
            CreateIndex("dbo.ArInvoiceLines", "ArInvoice_Id");
        }
        
        public override void Down()
        {
            // Down undoes Up in reverse order and restores the old index name before the tables
            // get their old names back.
            DropIndex("dbo.ArInvoiceLines", new[] { "ArInvoice_Id" });
            CreateIndex("dbo.ArInvoiceLines", "ARInvoice_Id");
            RenameTable(name: "dbo.ArInvoices", newName: "SageARInvoices");
            RenameTable(name: "dbo.ArInvoiceLines", newName: "SageARInvoiceLines");
        }
    }
}
