/*
 * Adds a migration step whose empty Up and Down leave the schema unchanged.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddVendorBackToContext : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
