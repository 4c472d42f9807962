/*
 * Moves two date fields onto the Employees table as non-nullable DateTime columns and drops the
 * EmployeeDates table, with Down bringing back that table's schema and removing the columns again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ElimiDate : DbMigration
    {
        public override void Up()
        {
            // Both columns are added before the table is dropped; no values are copied from
            // EmployeeDates into them here.
            AddColumn("dbo.Employees", "EmployeeDateList1", c => c.DateTime(nullable: false));
            AddColumn("dbo.Employees", "EmployeeDateList3", c => c.DateTime(nullable: false));
            DropTable("dbo.EmployeeDates");
        }
        
        public override void Down()
        {
            // Down undoes Up in reverse order. The table returns with its full column set and
            // identity key, but empty, because its rows are not kept anywhere.
            CreateTable(
                "dbo.EmployeeDates",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        EmployeeCode = c.String(),
                        StartOfEmployment = c.DateTime(nullable: false),
                        EndOfEmployment = c.String(),
                        CurPosition = c.String(),
                        UpdatedtOn = c.Int(nullable: false),
                        UpdatedBy = c.String(maxLength: 3),
                        Status = c.String(maxLength: 300),
                        EmployeeDateList1 = c.DateTime(nullable: false),
                        EmployeeDateList3 = c.DateTime(nullable: false),
                        EmployeeDateList4 = c.Int(),
                        exported = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            DropColumn("dbo.Employees", "EmployeeDateList3");
            DropColumn("dbo.Employees", "EmployeeDateList1");
        }
    }
}
