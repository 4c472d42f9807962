/*
 * Extends ApInvoiceLineVps with a string Po column and three nullable integer columns, PoItem,
 * ItemType and PoItemLine, and Down drops all four in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ApInvoicePoItems : DbMigration
    {
        public override void Up()
        {
            // Po holds text while the item columns hold numbers, and all four are nullable so
            // existing rows stay valid.
            AddColumn("dbo.ApInvoiceLineVps", "Po", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "PoItem", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "ItemType", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "PoItemLine", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "PoItemLine");
            DropColumn("dbo.ApInvoiceLineVps", "ItemType");
            DropColumn("dbo.ApInvoiceLineVps", "PoItem");
            DropColumn("dbo.ApInvoiceLineVps", "Po");
        }
    }
}
