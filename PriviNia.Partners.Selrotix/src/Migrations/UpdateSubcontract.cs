/*
 * A migration that adds three non-nullable retainage columns to the existing Subcontracts table
 * and removes them again on revert.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateSubcontract : DbMigration
    {
        public override void Up()
        {
            // Rows that already exist receive the type default, 0, for these new columns.
            // Precision 18 and scale 2 store two decimal places, as in 12.50.
            AddColumn("dbo.Subcontracts", "MaxRetainageOption", c => c.Int(nullable: false));
            AddColumn("dbo.Subcontracts", "MaxRetainagePercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Subcontracts", "MaxRetainageAmount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Subcontracts", "MaxRetainageAmount");
            DropColumn("dbo.Subcontracts", "MaxRetainagePercent");
            DropColumn("dbo.Subcontracts", "MaxRetainageOption");
        }
    }
}
