/*
 * Narrows LedgerAccountRecnum and Subaccount on AP line items from long to non-nullable int, and
 * Down widens both back.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixTypeMismatchInArInvoiceLinePartTwo : DbMigration
    {
        public override void Up()
        {
            // This ALTER fails if any row holds a value above 2,147,483,647 or below
            // -2,147,483,648.
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "Subaccount", c => c.Long(nullable: false));
            AlterColumn("dbo.ApInvoiceLineItems", "LedgerAccountRecnum", c => c.Long(nullable: false));
        }
    }
}
