/*
 * Adds an optional tax district link to receivable invoices, keyed on TaxDistricts.ServiceDbId and
 * indexed, and Down removes the key, the index, then the column.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class TaxDistrictOnArInvoice : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing invoices stay NULL and satisfy the new key.
            AddColumn("dbo.ArInvoices", "TaxDistrictSdbId", c => c.Int());
            CreateIndex("dbo.ArInvoices", "TaxDistrictSdbId");
            AddForeignKey("dbo.ArInvoices", "TaxDistrictSdbId", "dbo.TaxDistricts", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ArInvoices", "TaxDistrictSdbId", "dbo.TaxDistricts");
            DropIndex("dbo.ArInvoices", new[] { "TaxDistrictSdbId" });
            DropColumn("dbo.ArInvoices", "TaxDistrictSdbId");
        }
    }
}
