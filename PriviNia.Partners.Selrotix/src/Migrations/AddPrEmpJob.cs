/*
 * Adds Crew, JCCo and Job columns to dbo.PrEmployees on Up and removes them in reverse order on
 * Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPrEmpJob : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PrEmployees", "Crew", c => c.String());
            // JCCo is the only required column here, while Crew and Job are nullable strings.
            AddColumn("dbo.PrEmployees", "JCCo", c => c.Int(nullable: false));
            AddColumn("dbo.PrEmployees", "Job", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PrEmployees", "Job");
            DropColumn("dbo.PrEmployees", "JCCo");
            DropColumn("dbo.PrEmployees", "Crew");
        }
    }
}
