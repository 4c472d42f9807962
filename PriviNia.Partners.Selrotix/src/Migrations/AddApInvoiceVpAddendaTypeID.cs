/*
 * Adds a required integer AddendaTypeId column to dbo.ApInvoiceVps on Up, and Down removes it
 * along with any values stored in it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddApInvoiceVpAddendaTypeID : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceVps", "AddendaTypeId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "AddendaTypeId");
        }
    }
}
