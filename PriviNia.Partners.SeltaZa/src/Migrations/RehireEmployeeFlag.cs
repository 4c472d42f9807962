/*
 * Adds a required Rehire flag to onboarding records. The false default fills existing rows, which
 * a non-nullable column added to a populated table needs.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RehireEmployeeFlag : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EmployeeOnBoards", "Rehire", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EmployeeOnBoards", "Rehire");
        }
    }
}
