/*
 * Widens five purchase order percentage and price columns from two to four decimal places, and
 * Down restores the earlier decimal(18,2) definition.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EpxandPurchaseOrderPropertiesToFourDecimalPlaces : DbMigration
    {
        public override void Up()
        {
            // Precision 12 with scale 4 leaves eight digits before the point, so the largest value
            // that fits is 99,999,999.9999, against sixteen integer digits under decimal(18,2).
            AlterColumn("dbo.PoHeaders", "TaxPercent", c => c.Decimal(nullable: false, precision: 12, scale: 4));
            AlterColumn("dbo.PoDetails", "ItemDiscountPercent", c => c.Decimal(nullable: false, precision: 12, scale: 4));
            AlterColumn("dbo.PoDetails", "ItemPrice", c => c.Decimal(nullable: false, precision: 12, scale: 4));
            AlterColumn("dbo.PoDetails", "PricePerFactor", c => c.Decimal(nullable: false, precision: 12, scale: 4));
            AlterColumn("dbo.PoDetails", "TaxPercent", c => c.Decimal(nullable: false, precision: 12, scale: 4));
        }
        
        public override void Down()
        {
            // Going back to scale 2 drops the third and fourth decimal places, so a value such as
            // 12.3456 loses its full precision.
            AlterColumn("dbo.PoHeaders", "TaxPercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PoDetails", "ItemDiscountPercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PoDetails", "ItemPrice", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PoDetails", "PricePerFactor", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PoDetails", "TaxPercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
    }
}
