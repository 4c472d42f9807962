/*
 * Schema migration adding a Notes text column to dbo.ApInvoiceVps, the table the PayMethod
 * migration also extends.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class NotesOnInvoiceHeaders : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceVps", "Notes", c => c.String());
        }
        
        public override void Down()
        {
            // Dropping the column loses every stored note.
            DropColumn("dbo.ApInvoiceVps", "Notes");
        }
    }
}
