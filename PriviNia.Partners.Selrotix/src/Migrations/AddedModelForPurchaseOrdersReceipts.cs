/*
 * Creates the PurchaseOrderReceipts table and can undo that. Up adds the table with an identity
 * key and a unique clustered index over OrganizationId and ServiceDbId, and Down removes the index
 * and then the table.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedModelForPurchaseOrdersReceipts : DbMigration
    {
        public override void Up()
        {
            // Columns without nullable: false accept nulls. ServiceDateModified is filled from the
            // server's UTC clock when an insert leaves it out. OrganizationId is capped at 128
            // characters so that it can be an index key.
            CreateTable(
                "dbo.PurchaseOrderReceipts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrganizationId = c.String(maxLength: 128),
                        ReceiptNumber = c.String(),
                        PurchaseOrderNumber = c.String(),
                        PackingSlip = c.String(),
                        VendorNumber = c.String(),
                        Reference = c.String(),
                        UserName = c.String(),
                        ServiceDbId = c.Int(nullable: false),
                        PurchaseOrderHeaderId = c.Int(nullable: false),
                        ServiceDateModified = c.DateTime(nullable: false, defaultValueSql: "GETUTCDATE()"),
                        ReceiptDate = c.DateTime(nullable: false),
                        ReceiptLineCount = c.Int(),
                        PurchaseOrderLineCount = c.Int(),
                        IsPosted = c.Boolean(nullable: false),
                        CreatedBy = c.String(),
                        ModifiedBy = c.String(),
                        PostedDate = c.DateTime(),
                        RecorderId = c.Int(),
                        AddedBefore20280711 = c.Boolean(nullable: false),
                        UID = c.Long(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey");
            
        }
        
        /// <summary>
        /// Reverses Up, which discards every row stored in the table.
        /// </summary>
        public override void Down()
        {
            // Runs in the opposite order to Up, removing the index before its table.
            DropIndex("dbo.PurchaseOrderReceipts", "AK_OrganizationId_PrimaryKey");
            DropTable("dbo.PurchaseOrderReceipts");
        }
    }
}
