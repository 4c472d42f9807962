/*
 * Gives each job an optional sales tax district through a nullable SalesTaxDistrictRef_ServiceId
 * column, an index on it and a foreign key to TaxDistricts.ServiceDbId.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class TaxDistrictSdbIdOnJobs : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "SalesTaxDistrictRef_ServiceId", c => c.Int());
            CreateIndex("dbo.Jobs", "SalesTaxDistrictRef_ServiceId");
            AddForeignKey("dbo.Jobs", "SalesTaxDistrictRef_ServiceId", "dbo.TaxDistricts", "ServiceDbId", cascadeDelete: false);
        }
        
        public override void Down()
        {
            // Reverses Up: the constraint and index go before the column they depend on.
            DropForeignKey("dbo.Jobs", "SalesTaxDistrictRef_ServiceId", "dbo.TaxDistricts");
            DropIndex("dbo.Jobs", new[] { "SalesTaxDistrictRef_ServiceId" });
            DropColumn("dbo.Jobs", "SalesTaxDistrictRef_ServiceId");
        }
    }
}
