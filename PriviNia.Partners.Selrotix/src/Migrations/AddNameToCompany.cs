/*
 * Adds a nullable text column, CompanyName, to the CompanyGroupConfigurations table on upgrade,
 * and drops it along with its data on downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddNameToCompany : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CompanyGroupConfigurations", "CompanyName", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.CompanyGroupConfigurations", "CompanyName");
        }
    }
}
