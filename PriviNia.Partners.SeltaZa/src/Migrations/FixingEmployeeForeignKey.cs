/*
 * Rebuilds Employees.SupervisorSdbId as a nullable int that references SupervisorEmployees instead
 * of Employees.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixingEmployeeForeignKey : DbMigration
    {
        public override void Up()
        {
            // The old self-referencing key and its index must go before the column can be dropped.
            DropForeignKey("dbo.Employees", "SupervisorSdbId", "dbo.Employees");
            DropIndex("dbo.Employees", new[] { "SupervisorSdbId" });
            DropColumn("dbo.Employees", "SupervisorSdbId");
            // The column is re-added empty, so every existing employee's supervisor starts as
            // null.
            AddColumn("dbo.Employees", "SupervisorSdbId", c => c.Int());
            CreateIndex("dbo.Employees", "SupervisorSdbId");
            AddForeignKey("dbo.Employees", "SupervisorSdbId", "dbo.SupervisorEmployees", "ServiceDbId");
        }
        
        public override void Down()
        {
        }
    }
}
