/*
 * Adds a nullable RevisedBudgetAmount column to JcOriginalEstimates and drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class BudgetUpdate : DbMigration
    {
        public override void Up()
        {
            // decimal(18,4) holds up to 14 digits before the point and 4 after, for example
            // 12345.6789.
            AddColumn("dbo.JcOriginalEstimates", "RevisedBudgetAmount", c => c.Decimal(precision: 18, scale: 4));
        }
        
        public override void Down()
        {
            DropColumn("dbo.JcOriginalEstimates", "RevisedBudgetAmount");
        }
    }
}
