/*
 * Adds a non-nullable boolean ExpenseApprover column to PrEmployees and drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CustomFieldInPrEmployee : DbMigration
    {
        public override void Up()
        {
            // Existing rows need a value, so a default constraint backs this column;
            // ChangeUDFFieldType drops that constraint.
            AddColumn("dbo.PrEmployees", "ExpenseApprover", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.PrEmployees", "ExpenseApprover");
        }
    }
}
