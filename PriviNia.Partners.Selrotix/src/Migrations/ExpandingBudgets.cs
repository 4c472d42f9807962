/*
 * Adds two decimal columns (precision 18, scale 2) to the dbo.JcOriginalEstimates table when the
 * migration is applied, and removes them when it is rolled back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExpandingBudgets : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JcOriginalEstimates", "RemainingCommittedCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "TotalCommitment", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Drops the columns in the reverse of the order Up added them, so rollback mirrors the
            // upgrade.
            DropColumn("dbo.JcOriginalEstimates", "TotalCommitment");
            DropColumn("dbo.JcOriginalEstimates", "RemainingCommittedCost");
        }
    }
}
