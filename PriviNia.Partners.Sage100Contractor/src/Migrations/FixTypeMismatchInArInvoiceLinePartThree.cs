/*
 * Widens LedgerAccountRecnum and Subaccount on AP line items from int to non-nullable long. Down
 * undoes both changes in reverse order.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixTypeMismatchInArInvoiceLinePartThree : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Long(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Long(nullable: false));
        }
        
        public override void Down()
        {
            // Narrowing back to int fails if any stored value lies outside the int range.
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Int(nullable: false));
        }
    }
}
