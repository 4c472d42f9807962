/*
 * Entity Framework migration that adds nullable integer columns ApVendorGroup and ApVendor to
 * dbo.PrEmployees, and drops them on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeVendorInfo : DbMigration
    {
        public override void Up()
        {
            // Because the columns are nullable, existing employee rows get null and need no
            // default.
            AddColumn("dbo.PrEmployees", "ApVendorGroup", c => c.Int());
            AddColumn("dbo.PrEmployees", "ApVendor", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PrEmployees", "ApVendor");
            DropColumn("dbo.PrEmployees", "ApVendorGroup");
        }
    }
}
