/*
 * Entity Framework migration that adds a required integer MaterialGroup column to
 * CompanyGroupConfigurations and drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddMaterialGroup : DbMigration
    {
        public override void Up()
        {
            // The column is non-nullable, so existing rows get 0.
            AddColumn("dbo.CompanyGroupConfigurations", "MaterialGroup", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.CompanyGroupConfigurations", "MaterialGroup");
        }
    }
}
