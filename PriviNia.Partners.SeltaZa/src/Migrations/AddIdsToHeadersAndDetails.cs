/*
 * Entity Framework migration: Up adds a string Id column to ApInvoiceHeaders and a string
 * ApInvoiceHeaderId column to ApInvoiceDetails, and Down drops both.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddIdsToHeadersAndDetails : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceDetails", "ApInvoiceHeaderId", c => c.String());
            AddColumn("dbo.ApInvoiceHeaders", "Id", c => c.String());
        }
        
        public override void Down()
        {
            // Drops the columns in the reverse order that Up added them, so a rollback restores
            // the earlier schema.
            DropColumn("dbo.ApInvoiceHeaders", "Id");
            DropColumn("dbo.ApInvoiceDetails", "ApInvoiceHeaderId");
        }
    }
}
