/*
 * Makes line items' reference to ApInvoices optional on Up, and required with cascading delete on
 * Down. Each direction drops the foreign key and index, alters the column, then rebuilds both.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class NullableApInvoiceReference : DbMigration
    {
        public override void Up()
        {
            // The constraint and index depend on the column, so they are removed before
            // AlterColumn and rebuilt after it.
            DropForeignKey("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices");
            DropIndex("dbo.ApInvoiceLineItems", new[] { "ApInvoice_ServiceDbId" });
            AlterColumn("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", c => c.Int());
            CreateIndex("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId");
            // The key is re-added without cascadeDelete, unlike in Down.
            AddForeignKey("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices");
            DropIndex("dbo.ApInvoiceLineItems", new[] { "ApInvoice_ServiceDbId" });
            // This fails if any line item still holds a null reference.
            AlterColumn("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", c => c.Int(nullable: false));
            CreateIndex("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId");
            AddForeignKey("dbo.ApInvoiceLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices", "ServiceDbId", cascadeDelete: true);
        }
    }
}
