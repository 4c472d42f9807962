/*
 * Adds a nullable Notes text column to dbo.LedgerTransactions on upgrade and removes it on
 * rollback.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddNotesToJournalEntries : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.LedgerTransactions", "Notes", c => c.String());
        }
        
        public override void Down()
        {
            // Rollback deletes all stored notes.
            DropColumn("dbo.LedgerTransactions", "Notes");
        }
    }
}
