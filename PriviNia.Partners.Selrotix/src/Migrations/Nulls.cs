/*
 * Makes ROMImpact on dbo.PmProjectIssues nullable while keeping it decimal(18,2).
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Nulls : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.PmProjectIssues", "ROMImpact", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // No default is given here, so Down needs every ROMImpact row to hold a value before
            // the column becomes NOT NULL again.
            AlterColumn("dbo.PmProjectIssues", "ROMImpact", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
    }
}
