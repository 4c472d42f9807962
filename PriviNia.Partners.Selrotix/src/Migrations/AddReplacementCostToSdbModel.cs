/*
 * Adds a required ReplacementCost decimal column to SdbModels, and Down drops it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddReplacementCostToSdbModel : DbMigration
    {
        public override void Up()
        {
            // Precision 18, scale 2 allows 16 whole digits and 2 decimals, e.g. 1234.56.
            AddColumn("dbo.SdbModels", "ReplacementCost", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SdbModels", "ReplacementCost");
        }
    }
}
