/*
 * Turns the two lunch time columns of dbo.Employee_SM into strings, and rolling back restores
 * DateTime.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DataTypeUpdates : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Employee_SM", "LUNCHSTARTTIME", c => c.String());
            AlterColumn("dbo.Employee_SM", "LUNCHENDTIME", c => c.String());
        }
        
        public override void Down()
        {
            // Rolling back converts stored text to DateTime, which fails for any value that is not
            // a date.
            AlterColumn("dbo.Employee_SM", "LUNCHENDTIME", c => c.DateTime());
            AlterColumn("dbo.Employee_SM", "LUNCHSTARTTIME", c => c.DateTime());
        }
    }
}
