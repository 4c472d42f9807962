/*
 * Changes the hourly rate and salary columns of EmployeeOnBoards from whole-number long to
 * decimal(18,2), and Down converts them back.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PayRateToDecimal : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.EmployeeOnBoards", "Hourly_Rate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.EmployeeOnBoards", "Salary_Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Converting back to long leaves no room for fractions, so a rate such as 12.50 loses
            // its cents.
            AlterColumn("dbo.EmployeeOnBoards", "Salary_Amount", c => c.Long(nullable: false));
            AlterColumn("dbo.EmployeeOnBoards", "Hourly_Rate", c => c.Long(nullable: false));
        }
    }
}
