/*
 * Up adds a nullable integer ApLine column to the AP invoice line table, and Down drops it again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddingLineToAPInvoiceLine : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "ApLine", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "ApLine");
        }
    }
}
