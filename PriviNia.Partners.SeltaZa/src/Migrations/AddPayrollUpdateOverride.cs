/*
 * Adds a non-nullable Boolean SkipPayrollUpsert column to both the Employees and EmployeeOnBoards
 * tables; Down removes them in reverse order, discarding whatever flag values were stored.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPayrollUpdateOverride : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Employees", "SkipPayrollUpsert", c => c.Boolean(nullable: false));
            AddColumn("dbo.EmployeeOnBoards", "SkipPayrollUpsert", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EmployeeOnBoards", "SkipPayrollUpsert");
            DropColumn("dbo.Employees", "SkipPayrollUpsert");
        }
    }
}
