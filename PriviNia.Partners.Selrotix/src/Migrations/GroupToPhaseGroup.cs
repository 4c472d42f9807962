/*
 * Swaps the CostTypes integer column Group for a new integer column PhaseGroup, and Down swaps
 * them back the same way.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class GroupToPhaseGroup : DbMigration
    {
        public override void Up()
        {
            // Nothing copies Group values across, so existing rows get the type's default in
            // PhaseGroup and the old Group data is lost.
            AddColumn("dbo.CostTypes", "PhaseGroup", c => c.Int(nullable: false));
            DropColumn("dbo.CostTypes", "Group");
        }
        
        public override void Down()
        {
            AddColumn("dbo.CostTypes", "Group", c => c.Int(nullable: false));
            DropColumn("dbo.CostTypes", "PhaseGroup");
        }
    }
}
