/*
 * Adds Inclusions and Exclusions string columns to dbo.Subcontracts on upgrade, and removes them
 * on downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExtendSubcontracts : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Subcontracts", "Inclusions", c => c.String());
            AddColumn("dbo.Subcontracts", "Exclusions", c => c.String());
        }
        
        public override void Down()
        {
            // Drops reverse the order of the adds in Up and discard any stored text.
            DropColumn("dbo.Subcontracts", "Exclusions");
            DropColumn("dbo.Subcontracts", "Inclusions");
        }
    }
}
