/*
 * Turns the boolean ExpenseApprover and integer PrEmployeeNumber columns into strings, and Down
 * turns them back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeUDFFieldType : DbMigration
    {
        public override void Up()
        {
            // SQL Server will not alter a column that a default constraint is bound to, so this
            // looks up the generated name of the constraint on PrEmployees.ExpenseApprover and
            // drops it with dynamic SQL before the AlterColumn below.
            Sql("declare @constraint_name sysname, @sql nvarchar(max) \r\n \r\nselect @constraint_name = name  \r\nfrom sys.default_constraints  \r\nwhere parent_object_id = object_id('dbo.PrEmployees') \r\nAND type = 'D' \r\nAND parent_column_id = ( \r\n    select column_id  \r\n    from sys.columns  \r\n    where object_id = object_id('dbo.PrEmployees') \r\n    and name = 'ExpenseApprover') \r\n \r\nset @sql = N'alter table dbo.PrEmployees drop constraint ' + @constraint_name \r\n \r\nexec sp_executesql @sql");
            AlterColumn("dbo.Vendors", "PrEmployeeNumber", c => c.String());
            AlterColumn("dbo.PrEmployees", "ExpenseApprover", c => c.String());
        }
        
        public override void Down()
        {
            // Existing text must convert to a non-null bit for this step to succeed.
            AlterColumn("dbo.PrEmployees", "ExpenseApprover", c => c.Boolean(nullable: false));
            AlterColumn("dbo.Vendors", "PrEmployeeNumber", c => c.Int());
        }
    }
}
