/*
 * Adds a nullable text column, EmployeeMobilePhone, to dbo.EmployeeMC3 on upgrade, and drops it
 * with its values on downgrade.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeMobilePhone_added : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EmployeeMC3", "EmployeeMobilePhone", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.EmployeeMC3", "EmployeeMobilePhone");
        }
    }
}
