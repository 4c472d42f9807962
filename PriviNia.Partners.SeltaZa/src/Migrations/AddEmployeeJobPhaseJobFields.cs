/*
 * Schema migration that adds a work-class text column to employees, a unit of measure and three
 * original-estimate columns to job phases, and a contract number to jobs. Down drops the same six
 * columns in reverse order of Up.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddEmployeeJobPhaseJobFields : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Employees", "EmployeeWorkClass", c => c.String());
            AddColumn("dbo.JobPhases", "UnitofMeasure", c => c.String());
            // Decimal(18, 2) holds up to 16 digits before the point and 2 after. These estimate
            // columns are nullable, so existing job phases keep null until they are set.
            AddColumn("dbo.JobPhases", "OriginalEstQuantity", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JobPhases", "OriginalEstCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JobPhases", "OriginalEstHours", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.Jobs", "ContractNum", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "ContractNum");
            DropColumn("dbo.JobPhases", "OriginalEstHours");
            DropColumn("dbo.JobPhases", "OriginalEstCost");
            DropColumn("dbo.JobPhases", "OriginalEstQuantity");
            DropColumn("dbo.JobPhases", "UnitofMeasure");
            DropColumn("dbo.Employees", "EmployeeWorkClass");
        }
    }
}
