/*
 * Adds six tax and supplier columns to the dbo.ApInvoiceLineVps table when migrated up, and
 * removes the same six when migrated down, in the reverse order of adding.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddTaxColumnsInApInvoiceLines : DbMigration
    {
        public override void Up()
        {
            // Supplier, TaxGroup and TaxType are required integers, while TaxCode, TaxBasis and
            // TaxAmount allow null.
            AddColumn("dbo.ApInvoiceLineVps", "Supplier", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "TaxGroup", c => c.Int(nullable: false));
            // Stored as varchar(10) because unicode is false.
            AddColumn("dbo.ApInvoiceLineVps", "TaxCode", c => c.String(maxLength: 10, unicode: false));
            AddColumn("dbo.ApInvoiceLineVps", "TaxType", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "TaxBasis", c => c.Double());
            AddColumn("dbo.ApInvoiceLineVps", "TaxAmount", c => c.Double());
        }
        
        public override void Down()
        {
            // The drops run in the opposite order to the adds in Up.
            DropColumn("dbo.ApInvoiceLineVps", "TaxAmount");
            DropColumn("dbo.ApInvoiceLineVps", "TaxBasis");
            DropColumn("dbo.ApInvoiceLineVps", "TaxType");
            DropColumn("dbo.ApInvoiceLineVps", "TaxCode");
            DropColumn("dbo.ApInvoiceLineVps", "TaxGroup");
            DropColumn("dbo.ApInvoiceLineVps", "Supplier");
        }
    }
}
