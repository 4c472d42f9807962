/*
 * Entity Framework migration that adds an optional EquipmentDescription text column to SdbModels
 * and drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDescriptionToModel : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.SdbModels", "EquipmentDescription", c => c.String());
        }
        
        public override void Down()
        {
            // Dropping the column throws away any descriptions already stored.
            DropColumn("dbo.SdbModels", "EquipmentDescription");
        }
    }
}
