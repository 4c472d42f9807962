/*
 * Entity Framework migration that adds the Attachments table and removes it again. Up creates the
 * table with its keys and indexes, and Down undoes those steps in reverse order, ending with the
 * table itself.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Attachments : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key but nonclustered, so rows are physically
            // ordered by the unique clustered index on OrganizationId plus ServiceDbId. Both
            // invoice links are nullable, so an attachment can reference an AP invoice, an AR
            // invoice, both or neither.
            CreateTable(
                "dbo.Attachments",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false),
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceJobId = c.Int(nullable: false),
                        ServiceTransactionId = c.Int(nullable: false),
                        ServiceTransactionSeqNo = c.Int(nullable: false),
                        ServiceCreatedTs = c.DateTime(nullable: false),
                        ServiceModifiedTs = c.DateTime(nullable: false),
                        FileServerId = c.Int(nullable: false),
                        FileName = c.String(maxLength: 128),
                        IsPdf = c.Boolean(nullable: false),
                        SourceLink = c.String(),
                        Note = c.String(),
                        ApInvoice_ServiceDbId = c.Int(),
                        ArInvoice_Id = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: false)
                .ForeignKey("dbo.ApInvoices", t => t.ApInvoice_ServiceDbId)
                .ForeignKey("dbo.ArInvoices", t => t.ArInvoice_Id)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.ApInvoice_ServiceDbId)
                .Index(t => t.ArInvoice_Id);
            
        }
        
        public override void Down()
        {
            // Foreign keys are removed before the indexes on their columns and before the table,
            // reversing the order in which Up added them.
            DropForeignKey("dbo.Attachments", "ArInvoice_Id", "dbo.ArInvoices");
            DropForeignKey("dbo.Attachments", "ApInvoice_ServiceDbId", "dbo.ApInvoices");
            DropIndex("dbo.Attachments", new[] { "ArInvoice_Id" });
            DropIndex("dbo.Attachments", new[] { "ApInvoice_ServiceDbId" });
            // This index is dropped by its explicit name because Up created it with that name.
            DropIndex("dbo.Attachments", "AK_OrganizationId_PrimaryKey");
            DropTable("dbo.Attachments");
        }
    }
}
