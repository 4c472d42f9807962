/*
 * Changes the employee position code column from an integer to a string in Up, and back to an
 * integer in Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PositionCodeIsAString : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Employees", "PositionCode", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Employees", "PositionCode", c => c.Int());
        }
    }
}
