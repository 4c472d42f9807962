/*
 * Entity Framework migration that swaps the EmployeeDates string column EmpDateKey for
 * Employee_Code, and back on rollback.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DataLogic : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EmployeeDates", "Employee_Code", c => c.String());
            // EmpDateKey values are not copied into Employee_Code before this drop.
            DropColumn("dbo.EmployeeDates", "EmpDateKey");
        }
        
        public override void Down()
        {
            AddColumn("dbo.EmployeeDates", "EmpDateKey", c => c.String());
            DropColumn("dbo.EmployeeDates", "Employee_Code");
        }
    }
}
