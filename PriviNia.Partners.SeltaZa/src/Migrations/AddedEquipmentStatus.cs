/*
 * Adds an optional EquipmentStatus text column to Equipments, and Down drops it again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedEquipmentStatus : DbMigration
    {
        public override void Up()
        {
            // Values longer than 10 characters will not fit.
            AddColumn("dbo.Equipments", "EquipmentStatus", c => c.String(maxLength: 10));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Equipments", "EquipmentStatus");
        }
    }
}
