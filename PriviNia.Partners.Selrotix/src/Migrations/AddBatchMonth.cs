/*
 * Adds a BatchMonth date column to EquipmentUsages and MaterialUsages; Down drops both in reverse
 * order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddBatchMonth : DbMigration
    {
        public override void Up()
        {
            // With no nullable argument the column is nullable, so existing rows get null.
            AddColumn("dbo.EquipmentUsages", "BatchMonth", c => c.DateTime());
            AddColumn("dbo.MaterialUsages", "BatchMonth", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MaterialUsages", "BatchMonth");
            DropColumn("dbo.EquipmentUsages", "BatchMonth");
        }
    }
}
