/*
 * Entity Framework migration that adds an optional Description text column to MaterialUsages and
 * drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDescriptionToMaterialUsage : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing rows get null.
            AddColumn("dbo.MaterialUsages", "Description", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MaterialUsages", "Description");
        }
    }
}
