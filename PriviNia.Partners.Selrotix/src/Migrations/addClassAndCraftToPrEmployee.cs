/*
 * Adds nullable text columns Craft and Class to PrEmployees. Down drops both in reverse order, and
 * any values stored in them are lost.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class addClassAndCraftToPrEmployee : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PrEmployees", "Craft", c => c.String());
            AddColumn("dbo.PrEmployees", "Class", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PrEmployees", "Class");
            DropColumn("dbo.PrEmployees", "Craft");
        }
    }
}
