/*
 * Adds an optional SdbRfiId column to PmRfiResponses, indexed and tied to
 * PmRequestForInfoes.ServiceDbId; Down removes it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RFIResponse : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmRfiResponses", "SdbRfiId", c => c.Int());
            CreateIndex("dbo.PmRfiResponses", "SdbRfiId");
            // No cascade is set, so a request that responses point at cannot be deleted.
            AddForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes", "ServiceDbId");
        }
        
        public override void Down()
        {
            // These steps run in the reverse order of Up, since the column cannot be dropped while
            // the key or index uses it.
            DropForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes");
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRfiId" });
            DropColumn("dbo.PmRfiResponses", "SdbRfiId");
        }
    }
}
