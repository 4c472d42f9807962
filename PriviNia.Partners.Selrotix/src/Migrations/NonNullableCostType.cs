/*
 * Makes CostTypes.JobCostCategory a required integer; the alter fails if any existing row still
 * holds NULL there, and Down makes the column nullable again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class NonNullableCostType : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.CostTypes", "JobCostCategory", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CostTypes", "JobCostCategory", c => c.Int());
        }
    }
}
