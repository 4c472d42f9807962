/*
 * Lets an AP payment exist without an invoice by making ApPayments.ApInvoiceSdbId nullable; Down
 * makes it required again.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MakeApInvoiceOnPaymentOptional : DbMigration
    {
        public override void Up()
        {
            // The foreign key and index are dropped first because the column cannot be altered
            // while they depend on it, then rebuilt afterwards.
            DropForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices");
            DropIndex("dbo.ApPayments", new[] { "ApInvoiceSdbId" });
            AlterColumn("dbo.ApPayments", "ApInvoiceSdbId", c => c.Int());
            CreateIndex("dbo.ApPayments", "ApInvoiceSdbId");
            AddForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices", "ServiceDbId", cascadeDelete: false);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices");
            DropIndex("dbo.ApPayments", new[] { "ApInvoiceSdbId" });
            // Restoring NOT NULL fails if any payment row still has no invoice.
            AlterColumn("dbo.ApPayments", "ApInvoiceSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.ApPayments", "ApInvoiceSdbId");
            AddForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices", "ServiceDbId");
        }
    }
}
