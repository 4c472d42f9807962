/*
 * Entity Framework migration that reshapes dbo.Employees: Up adds two optional string columns and
 * a required ReHired flag, then drops EmployeeCode, and Down undoes each step.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangesToEmployee : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Employees", "PurposedEmployeeCode", c => c.String());
            AddColumn("dbo.Employees", "OriginEmployeeId", c => c.String());
            // The false default fills existing rows, so this non-nullable column can be added to a
            // table that already holds data.
            AddColumn("dbo.Employees", "ReHired", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.Employees", "EmployeeCode");
        }
        
        public override void Down()
        {
            // This restores only the column; the values dropped by Up come back as nulls.
            AddColumn("dbo.Employees", "EmployeeCode", c => c.String());
            DropColumn("dbo.Employees", "ReHired");
            DropColumn("dbo.Employees", "OriginEmployeeId");
            DropColumn("dbo.Employees", "PurposedEmployeeCode");
        }
    }
}
