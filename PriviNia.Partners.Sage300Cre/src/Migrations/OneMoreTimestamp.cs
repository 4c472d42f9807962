/*
 * Changes Employee_SM's NORMALENDTIME column from date-time to string in Up, and back to DateTime
 * in Down.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class OneMoreTimestamp : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Employee_SM", "NORMALENDTIME", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Employee_SM", "NORMALENDTIME", c => c.DateTime());
        }
    }
}
