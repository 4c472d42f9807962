/*
 * Schema migration adding a PayMethod column to dbo.ApInvoiceVps, which Down removes again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddingPayMethod : DbMigration
    {
        public override void Up()
        {
            // maxLength 1 caps each stored value at a single character.
            AddColumn("dbo.ApInvoiceVps", "PayMethod", c => c.String(maxLength: 1));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "PayMethod");
        }
    }
}
