/*
 * Schema migration that adds nullable StartDate and EndDate to Jobs and two string columns to
 * Vendors, and lifts the length limits on two JobPhases columns. Down undoes each step in reverse
 * order.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AdditionalFields : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "StartDate", c => c.DateTime());
            AddColumn("dbo.Jobs", "EndDate", c => c.DateTime());
            AddColumn("dbo.Vendors", "VendorEmail", c => c.String());
            AddColumn("dbo.Vendors", "DefaultGLAccount", c => c.String());
            // Calling String() without maxLength removes the limits of 10 and 1 characters that
            // Down puts back.
            AlterColumn("dbo.JobPhases", "JobNumber", c => c.String());
            AlterColumn("dbo.JobPhases", "CostType", c => c.String());
        }
        
        public override void Down()
        {
            // Reverting needs every stored CostType to fit in 1 character and every JobNumber in
            // 10.
            AlterColumn("dbo.JobPhases", "CostType", c => c.String(maxLength: 1));
            AlterColumn("dbo.JobPhases", "JobNumber", c => c.String(maxLength: 10));
            DropColumn("dbo.Vendors", "DefaultGLAccount");
            DropColumn("dbo.Vendors", "VendorEmail");
            DropColumn("dbo.Jobs", "EndDate");
            DropColumn("dbo.Jobs", "StartDate");
        }
    }
}
