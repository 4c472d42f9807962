/*
 * Adds a nullable text column VendorInsuranceCoverageSetNumber to VendorInsuranceCoverages; Down
 * drops it along with any values stored in it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class VendInsCvgSetNumberOnVendInsCvg : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetNumber", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetNumber");
        }
    }
}
