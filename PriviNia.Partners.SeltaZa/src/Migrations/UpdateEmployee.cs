/*
 * Adds nineteen columns to dbo.Employees and makes AnnualPayRate nullable in Up, and Down reverses
 * both steps. Up is run when the migration is applied and Down when it is rolled back, so each
 * column Up adds must be dropped in Down.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateEmployee : DbMigration
    {
        public override void Up()
        {
            // String columns declared without a nullable argument are created nullable, so
            // existing rows just get NULL.
            AddColumn("dbo.Employees", "City", c => c.String());
            AddColumn("dbo.Employees", "MobilePhone", c => c.String());
            AddColumn("dbo.Employees", "EmployeeCode", c => c.String());
            AddColumn("dbo.Employees", "PayType", c => c.String());
            AddColumn("dbo.Employees", "PayFrequencyFlag", c => c.String());
            // Precision 18 with scale 2 keeps two decimal places, so the largest value is
            // 9999999999999999.99.
            AddColumn("dbo.Employees", "HourlyRate", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.Employees", "SalaryAmount", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.Employees", "SubjectToFedTax", c => c.String());
            AddColumn("dbo.Employees", "FedFilingStatus", c => c.String());
            // Declared non-nullable, so rows already in the table must get a value for this column
            // when it is added.
            AddColumn("dbo.Employees", "FedExemptions", c => c.Int(nullable: false));
            AddColumn("dbo.Employees", "StateTaxCode", c => c.String());
            AddColumn("dbo.Employees", "SubjectToStateTax", c => c.String());
            AddColumn("dbo.Employees", "StateFilingStatus", c => c.String());
            AddColumn("dbo.Employees", "StateExemptions", c => c.Int(nullable: false));
            AddColumn("dbo.Employees", "MaritalStatus", c => c.String());
            AddColumn("dbo.Employees", "BirthDate", c => c.String());
            AddColumn("dbo.Employees", "SocialSecurity", c => c.String());
            AddColumn("dbo.Employees", "EmployeeEmail", c => c.String());
            AddColumn("dbo.Employees", "EmployeeExtension", c => c.String());
            // Leaving out nullable here makes AnnualPayRate nullable, relaxing its earlier
            // non-nullable definition.
            AlterColumn("dbo.Employees", "AnnualPayRate", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Making the column non-nullable again fails if any row holds NULL in AnnualPayRate
            // after Up ran.
            AlterColumn("dbo.Employees", "AnnualPayRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // Columns are dropped in the reverse of the order Up added them.
            DropColumn("dbo.Employees", "EmployeeExtension");
            DropColumn("dbo.Employees", "EmployeeEmail");
            DropColumn("dbo.Employees", "SocialSecurity");
            DropColumn("dbo.Employees", "BirthDate");
            DropColumn("dbo.Employees", "MaritalStatus");
            DropColumn("dbo.Employees", "StateExemptions");
            DropColumn("dbo.Employees", "StateFilingStatus");
            DropColumn("dbo.Employees", "SubjectToStateTax");
            DropColumn("dbo.Employees", "StateTaxCode");
            DropColumn("dbo.Employees", "FedExemptions");
            DropColumn("dbo.Employees", "FedFilingStatus");
            DropColumn("dbo.Employees", "SubjectToFedTax");
            DropColumn("dbo.Employees", "SalaryAmount");
            DropColumn("dbo.Employees", "HourlyRate");
            DropColumn("dbo.Employees", "PayFrequencyFlag");
            DropColumn("dbo.Employees", "PayType");
            DropColumn("dbo.Employees", "EmployeeCode");
            DropColumn("dbo.Employees", "MobilePhone");
            DropColumn("dbo.Employees", "City");
        }
    }
}
