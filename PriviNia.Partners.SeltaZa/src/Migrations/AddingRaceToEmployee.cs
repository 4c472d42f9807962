/*
 * Adds a nullable free-text Race column to the employees table, and Down removes it again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddingRaceToEmployee : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Employees", "Race", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Employees", "Race");
        }
    }
}
