/*
 * Creates the Attachments table, holding binary content with a description, file name and
 * category, each row optionally tied to ApInvoiceVps and ArInvoiceVps rows. Down undoes it in
 * reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Attachments : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is an identity key filled by the database; both invoice columns are
            // nullable, so an attachment can link to either table, both or neither.
            CreateTable(
                "dbo.Attachments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Link = c.Binary(),
                        Description = c.String(),
                        OriginalFile = c.String(),
                        AttachmentCategory = c.String(),
                        ApInvoiceVp_ServiceDbId = c.Int(),
                        ArInvoiceVp_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ApInvoiceVps", t => t.ApInvoiceVp_ServiceDbId)
                .ForeignKey("dbo.ArInvoiceVps", t => t.ArInvoiceVp_ServiceDbId)
                .Index(t => t.ApInvoiceVp_ServiceDbId)
                .Index(t => t.ArInvoiceVp_ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Constraints go first, then the indexes on the same columns, and the table last,
            // mirroring Up.
            DropForeignKey("dbo.Attachments", "ArInvoiceVp_ServiceDbId", "dbo.ArInvoiceVps");
            DropForeignKey("dbo.Attachments", "ApInvoiceVp_ServiceDbId", "dbo.ApInvoiceVps");
            DropIndex("dbo.Attachments", new[] { "ArInvoiceVp_ServiceDbId" });
            DropIndex("dbo.Attachments", new[] { "ApInvoiceVp_ServiceDbId" });
            DropTable("dbo.Attachments");
        }
    }
}
