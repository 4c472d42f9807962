/*
 * Changes one column in each of five tables from date-time to string in Up, and back to DateTime
 * in Down, so rolling back restores the earlier schema.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FixingTStamps : DbMigration
    {
        public override void Up()
        {
            // Each call changes only the column type, so the database converts the existing values
            // during the alter.
            AlterColumn("dbo.Account_GLM", "ATSTMP", c => c.String());
            AlterColumn("dbo.CostCode_JCM", "PTSTAMP", c => c.String());
            AlterColumn("dbo.Employee_SM", "DEFSTARTTIME", c => c.String());
            AlterColumn("dbo.Extra_JCM", "XTSTAMP", c => c.String());
            AlterColumn("dbo.Job_JCM", "JTSTAMP", c => c.String());
        }
        
        public override void Down()
        {
            // Down applies the same alters in reverse order; turning text back into a date can
            // fail for a value the database cannot parse as one.
            AlterColumn("dbo.Job_JCM", "JTSTAMP", c => c.DateTime());
            AlterColumn("dbo.Extra_JCM", "XTSTAMP", c => c.DateTime());
            AlterColumn("dbo.Employee_SM", "DEFSTARTTIME", c => c.DateTime());
            AlterColumn("dbo.CostCode_JCM", "PTSTAMP", c => c.DateTime());
            AlterColumn("dbo.Account_GLM", "ATSTMP", c => c.DateTime());
        }
    }
}
