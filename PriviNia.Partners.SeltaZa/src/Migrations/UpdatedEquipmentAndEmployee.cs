/*
 * Adds two optional text columns, GlDepartment and Cost_Center, to Equipments; Down drops them in
 * reverse order of creation.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedEquipmentAndEmployee : DbMigration
    {
        public override void Up()
        {
            // Limits are 20 characters for GlDepartment and 10 for Cost_Center.
            AddColumn("dbo.Equipments", "GlDepartment", c => c.String(maxLength: 20));
            AddColumn("dbo.Equipments", "Cost_Center", c => c.String(maxLength: 10));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Equipments", "Cost_Center");
            DropColumn("dbo.Equipments", "GlDepartment");
        }
    }
}
