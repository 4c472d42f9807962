/*
 * Adds a nullable integer GLCo column to ApInvoiceLineVps, and Down drops it along with any values
 * stored there.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddGlcoToApInvoiceLine : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "GLCo", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "GLCo");
        }
    }
}
