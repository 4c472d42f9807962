/*
 * Adds three integer group columns to company group configurations, with no index or foreign key.
 * Down drops them in reverse order of creation.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class DBChangesAfterMerge : DbMigration
    {
        public override void Up()
        {
            // Unlike the foreign-key columns in the other migrations, these are declared
            // non-nullable.
            AddColumn("dbo.CompanyGroupConfigurations", "TaxGroup", c => c.Int(nullable: false));
            AddColumn("dbo.CompanyGroupConfigurations", "ShopGroup", c => c.Int(nullable: false));
            AddColumn("dbo.CompanyGroupConfigurations", "EquipmentMaterialShopGroup", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.CompanyGroupConfigurations", "EquipmentMaterialShopGroup");
            DropColumn("dbo.CompanyGroupConfigurations", "ShopGroup");
            DropColumn("dbo.CompanyGroupConfigurations", "TaxGroup");
        }
    }
}
