/*
 * Adds a Notes string column to dbo.Subcontracts on upgrade and removes it on downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddNotesToSubcontract : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Subcontracts", "Notes", c => c.String());
        }
        
        public override void Down()
        {
            // Dropping the column discards any stored notes.
            DropColumn("dbo.Subcontracts", "Notes");
        }
    }
}
