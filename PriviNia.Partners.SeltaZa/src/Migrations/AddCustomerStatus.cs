/*
 * Entity Framework migration that adds a Status text column to dbo.Customers on upgrade and drops
 * it on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddCustomerStatus : DbMigration
    {
        public override void Up()
        {
            // No length or nullability is given, so the provider's defaults apply.
            AddColumn("dbo.Customers", "Status", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Customers", "Status");
        }
    }
}
