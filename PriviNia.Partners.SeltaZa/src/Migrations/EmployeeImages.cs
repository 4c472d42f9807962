/*
 * Applies one schema step with Entity Framework 6 migrations and can undo it. Up adds an
 * EmployeeImages table tied to Employees and links Employees to EmployeeMC3 through a new nullable
 * column. It also replaces four EmployeeOnBoards columns with CompanyCode and Code. Down runs the
 * steps in reverse so that constraints are removed before the objects they rest on.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeImages : DbMigration
    {
        public override void Up()
        {
            // The foreign key uses cascade delete, so deleting an Employees row also deletes its
            // image rows; the index on EmployeeSdbId supports that join.
            CreateTable(
                "dbo.EmployeeImages",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        FilePath = c.String(),
                        Photo = c.Binary(),
                        LocalPath = c.String(),
                        FileName = c.String(),
                        ContentType = c.String(),
                        Size = c.Int(nullable: false),
                        EmployeeSdbId = c.Int(nullable: false),
                        CompanyCode = c.String(maxLength: 3),
                        Code = c.String(maxLength: 300),
                        CreatedUtc = c.DateTime(nullable: false),
                        UpdatedUtc = c.DateTime(nullable: false),
                        State = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Employees", t => t.EmployeeSdbId, cascadeDelete: true)
                .Index(t => t.EmployeeSdbId);
            
            AddColumn("dbo.EmployeeOnBoards", "CompanyCode", c => c.String(maxLength: 3));
            AddColumn("dbo.EmployeeOnBoards", "Code", c => c.String(maxLength: 300));
            // The column is a nullable int, so existing Employees rows simply get NULL and need no
            // default; the index is created before the foreign key that uses it.
            AddColumn("dbo.Employees", "EmployeeMc3SdbId", c => c.Int());
            AlterColumn("dbo.EmployeeOnBoards", "CreatedUtc", c => c.DateTime(nullable: false));
            CreateIndex("dbo.Employees", "EmployeeMc3SdbId");
            AddForeignKey("dbo.Employees", "EmployeeMc3SdbId", "dbo.EmployeeMC3", "ServiceDbId");
            // Dropping these four columns discards their stored values; nothing here copies them
            // into the new CompanyCode or Code columns.
            DropColumn("dbo.EmployeeOnBoards", "Authorization_ID");
            DropColumn("dbo.EmployeeOnBoards", "GUID");
            DropColumn("dbo.EmployeeOnBoards", "Company_Code");
            DropColumn("dbo.EmployeeOnBoards", "Employee_Code");
        }
        
        public override void Down()
        {
            // The dropped columns come back as empty, unbounded nullable strings; their earlier
            // contents are not recovered.
            AddColumn("dbo.EmployeeOnBoards", "Employee_Code", c => c.String());
            AddColumn("dbo.EmployeeOnBoards", "Company_Code", c => c.String());
            AddColumn("dbo.EmployeeOnBoards", "GUID", c => c.String());
            AddColumn("dbo.EmployeeOnBoards", "Authorization_ID", c => c.String());
            // Both foreign keys are dropped first, because the indexes, column and table removed
            // below cannot go while a constraint still depends on them.
            DropForeignKey("dbo.EmployeeImages", "EmployeeSdbId", "dbo.Employees");
            DropForeignKey("dbo.Employees", "EmployeeMc3SdbId", "dbo.EmployeeMC3");
            DropIndex("dbo.Employees", new[] { "EmployeeMc3SdbId" });
            DropIndex("dbo.EmployeeImages", new[] { "EmployeeSdbId" });
            AlterColumn("dbo.EmployeeOnBoards", "CreatedUtc", c => c.DateTime(nullable: false));
            DropColumn("dbo.Employees", "EmployeeMc3SdbId");
            DropColumn("dbo.EmployeeOnBoards", "Code");
            DropColumn("dbo.EmployeeOnBoards", "CompanyCode");
            DropTable("dbo.EmployeeImages");
        }
    }
}
