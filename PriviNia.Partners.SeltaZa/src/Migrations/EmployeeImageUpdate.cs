/*
 * Lets an employee image hang off either an employee or an onboarding record. The employee link
 * becomes optional, and a second optional link to EmployeeOnBoards is added, each with its own
 * index and foreign key.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeImageUpdate : DbMigration
    {
        public override void Up()
        {
            // The foreign key and the index are removed first because SQL Server will not alter a
            // column they depend on.
            DropForeignKey("dbo.EmployeeImages", "EmployeeSdbId", "dbo.Employees");
            DropIndex("dbo.EmployeeImages", new[] { "EmployeeSdbId" });
            AddColumn("dbo.EmployeeImages", "EmployeeOnBoardSdbId", c => c.Int());
            AlterColumn("dbo.EmployeeImages", "EmployeeSdbId", c => c.Int());
            CreateIndex("dbo.EmployeeImages", "EmployeeSdbId");
            CreateIndex("dbo.EmployeeImages", "EmployeeOnBoardSdbId");
            AddForeignKey("dbo.EmployeeImages", "EmployeeOnBoardSdbId", "dbo.EmployeeOnBoards", "ServiceDbId");
            AddForeignKey("dbo.EmployeeImages", "EmployeeSdbId", "dbo.Employees", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.EmployeeImages", "EmployeeSdbId", "dbo.Employees");
            DropForeignKey("dbo.EmployeeImages", "EmployeeOnBoardSdbId", "dbo.EmployeeOnBoards");
            DropIndex("dbo.EmployeeImages", new[] { "EmployeeOnBoardSdbId" });
            DropIndex("dbo.EmployeeImages", new[] { "EmployeeSdbId" });
            // This fails if any image row still has a null EmployeeSdbId, such as one linked only
            // to an onboarding record.
            AlterColumn("dbo.EmployeeImages", "EmployeeSdbId", c => c.Int(nullable: false));
            DropColumn("dbo.EmployeeImages", "EmployeeOnBoardSdbId");
            CreateIndex("dbo.EmployeeImages", "EmployeeSdbId");
            // Down restores cascade delete on this key, while Up recreates it without cascade.
            AddForeignKey("dbo.EmployeeImages", "EmployeeSdbId", "dbo.Employees", "ServiceDbId", cascadeDelete: true);
        }
    }
}
