/*
 * Adds nullable links from attachments to AP invoices and to AP invoice lines. Each link is
 * indexed and constrained as a foreign key on ServiceDbId. Up then fills the invoice link for
 * existing attachments, while the line link stays NULL on every row.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;

    public partial class AddingInvoiceFksToAttachmentTable : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.HQAttachments", "ApInvoice_ServiceDbId", c => c.Int());
            AddColumn("dbo.HQAttachments", "ApInvoiceLine_ServiceDbId", c => c.Int());
            CreateIndex("dbo.HQAttachments", "ApInvoice_ServiceDbId");
            CreateIndex("dbo.HQAttachments", "ApInvoiceLine_ServiceDbId");
            AddForeignKey("dbo.HQAttachments", "ApInvoiceLine_ServiceDbId", "dbo.ApInvoiceLineVps", "ServiceDbId");
            AddForeignKey("dbo.HQAttachments", "ApInvoice_ServiceDbId", "dbo.ApInvoiceVps", "ServiceDbId");

            // The backfill runs after the foreign key exists, so every value written must match an
            // invoice. The inner join on ServiceDbId and OrganizationId ensures this, and only
            // rows with TableName 'APHB' and FormName 'AP Entry' change. For example, an
            // attachment with RelatedRecordServiceDbId 42 gets ApInvoice_ServiceDbId 42 if invoice
            // 42 is in its organization.
            Sql(
            @"UPDATE attachments SET ApInvoice_ServiceDbId = RelatedRecordServiceDbId 
                FROM SelrotixSdb..HQAttachments attachments 
                INNER JOIN SelrotixSdb..ApInvoiceVps invoices
                ON invoices.ServiceDbId = attachments.RelatedRecordServiceDbId 
				AND invoices.OrganizationId = attachments.OrganizationId
				WHERE attachments.TableName = 'APHB' AND attachments.FormName = 'AP Entry' ");
        }
        
        /// <summary>
        /// Constraints go first, then indexes, then columns, so that nothing still depends on a
        /// column when it is dropped.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.HQAttachments", "ApInvoice_ServiceDbId", "dbo.ApInvoiceVps");
            DropForeignKey("dbo.HQAttachments", "ApInvoiceLine_ServiceDbId", "dbo.ApInvoiceLineVps");
            DropIndex("dbo.HQAttachments", new[] { "ApInvoiceLine_ServiceDbId" });
            DropIndex("dbo.HQAttachments", new[] { "ApInvoice_ServiceDbId" });
            DropColumn("dbo.HQAttachments", "ApInvoiceLine_ServiceDbId");
            DropColumn("dbo.HQAttachments", "ApInvoice_ServiceDbId");
        }
    }
}
