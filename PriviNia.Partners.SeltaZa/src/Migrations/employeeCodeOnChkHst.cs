/*
 * Entity Framework migration that adds an optional EmployeeCode column of at most 11 characters to
 * dbo.CheckHistories.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class employeeCodeOnChkHst : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CheckHistories", "EmployeeCode", c => c.String(maxLength: 11));
        }
        
        public override void Down()
        {
            // Dropping the column discards any codes stored since Up ran.
            DropColumn("dbo.CheckHistories", "EmployeeCode");
        }
    }
}
