/*
 * Turns UniqueAttchId on both JobPhaseCostTypes and CostTypes from a required GUID into nullable
 * text.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProcesorCantDoGuidsForShite : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.JobPhaseCostTypes", "UniqueAttchId", c => c.String());
            AlterColumn("dbo.CostTypes", "UniqueAttchId", c => c.String());
        }
        
        public override void Down()
        {
            // Down alters the two tables in the reverse order of Up; each conversion fails if any
            // row holds null or text that is not a GUID.
            AlterColumn("dbo.CostTypes", "UniqueAttchId", c => c.Guid(nullable: false));
            AlterColumn("dbo.JobPhaseCostTypes", "UniqueAttchId", c => c.Guid(nullable: false));
        }
    }
}
