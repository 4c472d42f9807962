/*
 * Links each cost code optionally to a division through a nullable CostDivisionRef_ServiceId
 * column, indexed and constrained to Divisions.ServiceDbId; Down undoes this in reverse order.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddedDivisionFKToCostCode : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CostCodes", "CostDivisionRef_ServiceId", c => c.Int());
            CreateIndex("dbo.CostCodes", "CostDivisionRef_ServiceId");
            // With cascadeDelete false, deleting a division that cost codes still reference is
            // refused.
            AddForeignKey("dbo.CostCodes", "CostDivisionRef_ServiceId", "dbo.Divisions", "ServiceDbId", cascadeDelete: false);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.CostCodes", "CostDivisionRef_ServiceId", "dbo.Divisions");
            DropIndex("dbo.CostCodes", new[] { "CostDivisionRef_ServiceId" });
            DropColumn("dbo.CostCodes", "CostDivisionRef_ServiceId");
        }
    }
}
