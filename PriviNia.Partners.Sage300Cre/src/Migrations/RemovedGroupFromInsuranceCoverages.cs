/*
 * Drops the integer Group column from vendor insurance coverages and coverage sets on upgrade, and
 * re-adds both as non-nullable integers on downgrade.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemovedGroupFromInsuranceCoverages : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.VendorInsuranceCoverages", "Group");
            DropColumn("dbo.VendorInsuranceCoverageSets", "Group");
        }
        
        public override void Down()
        {
            // Downgrade only recreates the columns, so the Group values dropped by Up are not
            // restored.
            AddColumn("dbo.VendorInsuranceCoverageSets", "Group", c => c.Int(nullable: false));
            AddColumn("dbo.VendorInsuranceCoverages", "Group", c => c.Int(nullable: false));
        }
    }
}
