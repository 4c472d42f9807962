/*
 * Adds a nullable Phase text column to dbo.JobCostCodes, leaving existing rows null; rollback
 * drops the column and its data.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class phaseOnJobCostCodes : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JobCostCodes", "Phase", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.JobCostCodes", "Phase");
        }
    }
}
