/*
 * Adds three nullable columns to the AP invoice line table when the migration is applied, and
 * removes them when it is rolled back. Up and Down mirror each other, so any column added in Up
 * needs a matching drop in Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSmFieldsToApInvoiceLine : DbMigration
    {
        public override void Up()
        {
            // Existing rows get NULL in each new column, because none of them is given a default.
            AddColumn("dbo.ApInvoiceLineVps", "SMJCCostType", c => c.Int());
            AddColumn("dbo.ApInvoiceLineVps", "SMPhase", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "SMPhaseGroup", c => c.Int());
        }
        
        public override void Down()
        {
            // The drops run in the reverse order of the adds in Up.
            DropColumn("dbo.ApInvoiceLineVps", "SMPhaseGroup");
            DropColumn("dbo.ApInvoiceLineVps", "SMPhase");
            DropColumn("dbo.ApInvoiceLineVps", "SMJCCostType");
        }
    }
}
