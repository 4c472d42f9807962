/*
 * Schema migration adding a ComplianceGroup text column to dbo.Subcontracts, which Down removes
 * again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CompGroupSubcontract : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Subcontracts", "ComplianceGroup", c => c.String());
        }
        
        public override void Down()
        {
            // Dropping the column discards any ComplianceGroup values stored after Up ran.
            DropColumn("dbo.Subcontracts", "ComplianceGroup");
        }
    }
}
