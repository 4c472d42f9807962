/*
 * Widens AP line-item PartNum from int to non-nullable long, and Down narrows it back.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixTypeMismatchInArInvoiceLine : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "PartNum", c => c.Long(nullable: false));
        }
        
        public override void Down()
        {
            // Narrowing fails if any stored PartNum lies outside the int range.
            AlterColumn("dbo.ApInvoiceLineItems", "PartNum", c => c.Int(nullable: false));
        }
    }
}
