/*
 * Adds a nullable integer column to Jobs that refers to an Employees row by its ServiceDbId,
 * backed by an index. Down undoes these steps in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddManagerSdbIdToJob : DbMigration
    {
        public override void Up()
        {
            // Int() without a nullable argument makes the column nullable, so existing Jobs rows
            // get NULL and need no manager.
            AddColumn("dbo.Jobs", "ProjectManagerEmployeeCode_ServiceDbId", c => c.Int());
            CreateIndex("dbo.Jobs", "ProjectManagerEmployeeCode_ServiceDbId");
            AddForeignKey("dbo.Jobs", "ProjectManagerEmployeeCode_ServiceDbId", "dbo.Employees", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The foreign key is dropped before the index and column, because the column cannot be
            // removed while a constraint still refers to it.
            DropForeignKey("dbo.Jobs", "ProjectManagerEmployeeCode_ServiceDbId", "dbo.Employees");
            DropIndex("dbo.Jobs", new[] { "ProjectManagerEmployeeCode_ServiceDbId" });
            DropColumn("dbo.Jobs", "ProjectManagerEmployeeCode_ServiceDbId");
        }
    }
}
