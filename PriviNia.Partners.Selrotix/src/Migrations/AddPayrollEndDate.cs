/*
 * Adds a required PayrollEndDate date-time column to TimeEntries, removed again on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPayrollEndDate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TimeEntries", "PayrollEndDate", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping the column discards every stored payroll end date.
            DropColumn("dbo.TimeEntries", "PayrollEndDate");
        }
    }
}
