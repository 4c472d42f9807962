/*
 * Adds a nullable integer PrEmployeeNumber column to Vendors, which ChangeUDFFieldType later turns
 * into a string; Down drops it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class CustomFieldInVendor : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Vendors", "PrEmployeeNumber", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Vendors", "PrEmployeeNumber");
        }
    }
}
