/*
 * Adds nullable integer columns EMCo, INCo and SMCo to ApInvoiceLineVps in Up, and Down drops them
 * in reverse order along with any values they hold.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddCompanyNumbersToApInvoiceLines : DbMigration
    {
        public override void Up()
        {
            // c.Int() gives a nullable column, so existing rows get NULL and need no default.
            AddColumn("dbo.ApInvoiceLineVps", "EMCo", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "INCo", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "SMCo", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "SMCo");
            DropColumn("dbo.ApInvoiceLineVps", "INCo");
            DropColumn("dbo.ApInvoiceLineVps", "EMCo");
        }
    }
}
