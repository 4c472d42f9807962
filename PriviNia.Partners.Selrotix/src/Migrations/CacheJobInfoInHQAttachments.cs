/*
 * Adds JobCode, PhaseCode and CostType columns to HQAttachments on upgrade. The two text columns
 * allow null, while CostType is a required integer.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CacheJobInfoInHQAttachments : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.HQAttachments", "JobCode", c => c.String());
            AddColumn("dbo.HQAttachments", "PhaseCode", c => c.String());
            AddColumn("dbo.HQAttachments", "CostType", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse of the order Up adds them.
            DropColumn("dbo.HQAttachments", "CostType");
            DropColumn("dbo.HQAttachments", "PhaseCode");
            DropColumn("dbo.HQAttachments", "JobCode");
        }
    }
}
