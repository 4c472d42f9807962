/*
 * Lets the two Employees date columns added by ElimiDate hold nulls, and Down makes them required
 * again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ElimiDatePart2 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Employees", "EmployeeDateList1", c => c.DateTime());
            AlterColumn("dbo.Employees", "EmployeeDateList3", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Restoring NOT NULL fails if any row holds a null in either column by then.
            AlterColumn("dbo.Employees", "EmployeeDateList3", c => c.DateTime(nullable: false));
            AlterColumn("dbo.Employees", "EmployeeDateList1", c => c.DateTime(nullable: false));
        }
    }
}
