/*
 * Adds a non-null Deleted flag to contacts, addresses and phones on upgrade, and removes it on
 * downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDeletedFlagAgain : DbMigration
    {
        public override void Up()
        {
            // The false default gives existing rows a value, so adding a NOT NULL column succeeds
            // on a populated table.
            AddColumn("dbo.PaContacts", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PaAddresses", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PaPhones", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse order of the adds, and any stored flags are lost.
            DropColumn("dbo.PaPhones", "Deleted");
            DropColumn("dbo.PaAddresses", "Deleted");
            DropColumn("dbo.PaContacts", "Deleted");
        }
    }
}
