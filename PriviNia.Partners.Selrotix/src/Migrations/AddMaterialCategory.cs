/*
 * Entity Framework migration that gives each Materials row a required, indexed MaterialCategoryId
 * foreign key to MaterialCategories; Down undoes these steps in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddMaterialCategory : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Materials", "MaterialCategoryId", c => c.Int(nullable: false));
            CreateIndex("dbo.Materials", "MaterialCategoryId");
            AddForeignKey("dbo.Materials", "MaterialCategoryId", "dbo.MaterialCategories", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The constraint goes first because the column cannot be dropped while the key still
            // references it.
            DropForeignKey("dbo.Materials", "MaterialCategoryId", "dbo.MaterialCategories");
            DropIndex("dbo.Materials", new[] { "MaterialCategoryId" });
            DropColumn("dbo.Materials", "MaterialCategoryId");
        }
    }
}
