/*
 * Switches dbo.ApInvoiceLineItems.ApInvoiceId to a string column on Up, and on Down back to a
 * non-nullable Guid column.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeGuidToString : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "ApInvoiceId", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApInvoiceLineItems", "ApInvoiceId", c => c.Guid(nullable: false));
        }
    }
}
