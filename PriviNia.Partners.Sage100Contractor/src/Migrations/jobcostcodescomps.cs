/*
 * Adds two nullable string columns, CompCode1 and CompCode2, to JobCostCodes, and Down drops them
 * in reverse order.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class jobcostcodescomps : DbMigration
    {
        public override void Up()
        {
            // No default is given, so existing rows get NULL in both columns.
            AddColumn("dbo.JobCostCodes", "CompCode1", c => c.String());
            AddColumn("dbo.JobCostCodes", "CompCode2", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.JobCostCodes", "CompCode2");
            DropColumn("dbo.JobCostCodes", "CompCode1");
        }
    }
}
