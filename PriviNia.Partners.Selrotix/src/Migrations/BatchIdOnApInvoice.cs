/*
 * Adds a nullable integer BatchId column to ApInvoiceVps rather than the line table, and Down
 * drops it with its values.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class BatchIdOnApInvoice : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceVps", "BatchId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "BatchId");
        }
    }
}
