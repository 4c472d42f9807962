/*
 * Reworks PmRfiResponses by replacing the RespondFirm and RespondContact columns with new nullable
 * firm and contact columns. Four of the new columns are linked to Firms and Contacts, and SdbRfiId
 * becomes a required link that cascades on delete. Down restores the earlier column layout but not
 * the dropped data.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Outstanding : DbMigration
    {
        public override void Up()
        {
            // The foreign key and index on SdbRfiId must go before AlterColumn changes that
            // column, because the database refuses to alter a column they depend on; both are
            // recreated below.
            DropForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes");
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRfiId" });
            AddColumn("dbo.PmRfiResponses", "SdbRecievingFirmId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "SdbRecievingContactId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "SdbRespondFirmId", c => c.Int());
            // RespondFirmId and RespondContactId get no index or foreign key, unlike their
            // Sdb-prefixed partners.
            AddColumn("dbo.PmRfiResponses", "RespondFirmId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "SdbRespondContactId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "RespondContactId", c => c.Int());
            // This fails if any existing response has a null SdbRfiId.
            AlterColumn("dbo.PmRfiResponses", "SdbRfiId", c => c.Int(nullable: false));
            CreateIndex("dbo.PmRfiResponses", "SdbRecievingFirmId");
            CreateIndex("dbo.PmRfiResponses", "SdbRecievingContactId");
            CreateIndex("dbo.PmRfiResponses", "SdbRespondFirmId");
            CreateIndex("dbo.PmRfiResponses", "SdbRespondContactId");
            CreateIndex("dbo.PmRfiResponses", "SdbRfiId");
            AddForeignKey("dbo.PmRfiResponses", "SdbRecievingContactId", "dbo.Contacts", "ServiceDbId");
            AddForeignKey("dbo.PmRfiResponses", "SdbRecievingFirmId", "dbo.Firms", "ServiceDbId");
            AddForeignKey("dbo.PmRfiResponses", "SdbRespondContactId", "dbo.Contacts", "ServiceDbId");
            AddForeignKey("dbo.PmRfiResponses", "SdbRespondFirmId", "dbo.Firms", "ServiceDbId");
            // Cascade is set only here: deleting a request also deletes its responses, while the
            // firm and contact keys block deletion of rows they reference.
            AddForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes", "ServiceDbId", true);
            // Values in the dropped columns are not copied into the new ones, so they are lost.
            DropColumn("dbo.PmRfiResponses", "RespondFirm");
            DropColumn("dbo.PmRfiResponses", "RespondContact");
        }
        
        public override void Down()
        {
            // The old columns come back empty.
            AddColumn("dbo.PmRfiResponses", "RespondContact", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "RespondFirm", c => c.Int());
            // Constraints and indexes are dropped before the columns they depend on.
            DropForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes");
            DropForeignKey("dbo.PmRfiResponses", "SdbRespondFirmId", "dbo.Firms");
            DropForeignKey("dbo.PmRfiResponses", "SdbRespondContactId", "dbo.Contacts");
            DropForeignKey("dbo.PmRfiResponses", "SdbRecievingFirmId", "dbo.Firms");
            DropForeignKey("dbo.PmRfiResponses", "SdbRecievingContactId", "dbo.Contacts");
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRfiId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRespondContactId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRespondFirmId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRecievingContactId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRecievingFirmId" });
            AlterColumn("dbo.PmRfiResponses", "SdbRfiId", c => c.Int());
            DropColumn("dbo.PmRfiResponses", "RespondContactId");
            DropColumn("dbo.PmRfiResponses", "SdbRespondContactId");
            DropColumn("dbo.PmRfiResponses", "RespondFirmId");
            DropColumn("dbo.PmRfiResponses", "SdbRespondFirmId");
            DropColumn("dbo.PmRfiResponses", "SdbRecievingContactId");
            DropColumn("dbo.PmRfiResponses", "SdbRecievingFirmId");
            // The restored foreign key has no cascade, matching the key RFIResponse creates.
            CreateIndex("dbo.PmRfiResponses", "SdbRfiId");
            AddForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes", "ServiceDbId");
        }
    }
}
