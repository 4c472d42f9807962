/*
 * Adds a nullable string InvoiceSource column to ApInvoiceHeaders on upgrade and drops it, with
 * any stored values, on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddInvoiceSourceInApInvoiceHeader : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceHeaders", "InvoiceSource", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceHeaders", "InvoiceSource");
        }
    }
}
