/*
 * Entity Framework migration that adds an optional PhaseCode text column to both EquipmentUsages
 * and MaterialUsages, and removes it from both on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPhaseCodeOverride : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EquipmentUsages", "PhaseCode", c => c.String());
            AddColumn("dbo.MaterialUsages", "PhaseCode", c => c.String());
        }
        
        public override void Down()
        {
            // The drops run in the reverse order of the adds in Up.
            DropColumn("dbo.MaterialUsages", "PhaseCode");
            DropColumn("dbo.EquipmentUsages", "PhaseCode");
        }
    }
}
