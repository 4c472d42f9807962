/*
 * Widens two AP line-item integer columns to long and changes precision and scale on three price
 * and quantity decimal columns. Down restores int and decimal(18,2).
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixNumericTypeMismatchesInInvoices : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Long(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Long(nullable: false));
            // decimal(15,6) keeps 9 integer and 6 fractional digits, so a stored value of
            // 1,000,000,000 or more makes this ALTER fail.
            Sql("ALTER TABLE [dbo].[ArInvoiceLines] ALTER COLUMN [UnitPrice] decimal(15,6)");
            Sql("ALTER TABLE [dbo].[ApInvoiceLineItems] ALTER COLUMN [Quantity] decimal(12,4)");
            Sql("ALTER TABLE [dbo].[ApInvoiceLineItems] ALTER COLUMN [Price] decimal(15,6)");
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Int(nullable: false));
            // Converting back to decimal(18,2) rounds to two places, so 1.234567 becomes 1.23.
            Sql("ALTER TABLE [dbo].[ArInvoiceLines] ALTER COLUMN [UnitPrice] decimal(18,2)");
            Sql("ALTER TABLE [dbo].[ApInvoiceLineItems] ALTER COLUMN [Quantity] decimal(18,2)");
            Sql("ALTER TABLE [dbo].[ApInvoiceLineItems] ALTER COLUMN [Price] decimal(18,2)");
        }
    }
}
