/*
 * Relaxes five columns of dbo.PmRequestForInfoes to accept NULL: Issue, Group and ImpactDays as
 * int, and ImpactCosts and ImpactPrice as decimal(18,2). Down makes them NOT NULL again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RfiModelIsWoeful : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.PmRequestForInfoes", "Issue", c => c.Int());
            AlterColumn("dbo.PmRequestForInfoes", "Group", c => c.Int());
            AlterColumn("dbo.PmRequestForInfoes", "ImpactDays", c => c.Int());
            // Precision 18 and scale 2 keep the column type unchanged, allowing up to 16 digits
            // before the point, for example 1234567.89.
            AlterColumn("dbo.PmRequestForInfoes", "ImpactCosts", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PmRequestForInfoes", "ImpactPrice", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Runs in reverse order of Up, and each alter fails while its column still holds a
            // NULL.
            AlterColumn("dbo.PmRequestForInfoes", "ImpactPrice", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PmRequestForInfoes", "ImpactCosts", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PmRequestForInfoes", "ImpactDays", c => c.Int(nullable: false));
            AlterColumn("dbo.PmRequestForInfoes", "Group", c => c.Int(nullable: false));
            AlterColumn("dbo.PmRequestForInfoes", "Issue", c => c.Int(nullable: false));
        }
    }
}
