/*
 * Drops the InvoiceBalance column from the Invoice table. Down re-adds it as a required
 * decimal(18,2), but the dropped values are not restored.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveInvoiceBalance : DbMigration
    {
        public override void Up()
        {
            DropColumn("ViewPointData.Invoice", "InvoiceBalance");
        }
        
        public override void Down()
        {
            AddColumn("ViewPointData.Invoice", "InvoiceBalance", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
    }
}
