/*
 * Moves the database schema forward and back for accounts payable payments. Up adds a payments
 * table and a line item table whose rows can point at an invoice, a vendor and a payment. It also
 * replaces one accounts receivable payment column with three new ones. Down undoes these steps in
 * reverse order, removing foreign keys and indexes before the tables they belong to, so the two
 * methods must stay mirror images for a rollback to succeed.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ApPayments : DbMigration
    {
        public override void Up()
        {
            // The three *_ServiceDbId columns are nullable and carry the foreign keys, so a line
            // item may exist without an invoice, vendor or payment. The ApInvoiceServiceId,
            // VendorServiceId and ApPaymentServiceId columns have no constraint. Decimals keep two
            // places, so an amount of 1234.567 is stored as 1234.57.
            CreateTable(
                "dbo.ApPaymentLineItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ApInvoiceServiceId = c.Int(),
                        VendorServiceId = c.Int(),
                        ApPaymentServiceId = c.Int(),
                        ApAccount = c.String(),
                        Invoice = c.String(),
                        GlAccount = c.Int(),
                        OriginalAmount = c.Decimal(precision: 18, scale: 2),
                        TransactionDate = c.DateTime(nullable: false),
                        PaymentAmount = c.Decimal(precision: 18, scale: 2),
                        DiscountAmount = c.Decimal(precision: 18, scale: 2),
                        ApInvoice_ServiceDbId = c.Int(),
                        Vendor_ServiceDbId = c.Int(),
                        ApPayment_ServiceDbId = c.Int(),
                        PaymentTerms = c.Int(nullable: false),
                        CreationTime = c.DateTime(nullable: false),
                        LastSyncDatetime = c.DateTime(nullable: false),
                        Status = c.Int(),
                        ExportStatus = c.String(maxLength: 128),
                        Deleted = c.Boolean(nullable: false),
                        BatchId = c.String(),
                        ServiceId = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ApInvoices", t => t.ApInvoice_ServiceDbId)
                .ForeignKey("dbo.ApPayments", t => t.ApPayment_ServiceDbId)
                .ForeignKey("dbo.Vendors", t => t.Vendor_ServiceDbId)
                .Index(t => t.ApInvoice_ServiceDbId)
                .Index(t => t.Vendor_ServiceDbId)
                .Index(t => t.ApPayment_ServiceDbId);
            
            // Amount is the only decimal here that cannot be null, and neither VendorId nor
            // VendorServiceId is tied to the Vendors table by a key.
            CreateTable(
                "dbo.ApPayments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorId = c.String(),
                        CheckNumber = c.String(),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorServiceId = c.Int(),
                        PaymentType = c.Int(nullable: false),
                        CreationTime = c.DateTime(nullable: false),
                        LastSyncDatetime = c.DateTime(nullable: false),
                        Status = c.Int(),
                        ExportStatus = c.String(maxLength: 128),
                        Deleted = c.Boolean(nullable: false),
                        BatchId = c.String(),
                        ServiceId = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // The new columns are nullable, so every existing ArPayments row gets NULL in them.
            AddColumn("dbo.ArPayments", "AccountPaymentReference", c => c.Guid());
            AddColumn("dbo.ArPayments", "TransactionNumber", c => c.String());
            AddColumn("dbo.ArPayments", "AchPaymentBatchNumber", c => c.Int());
            // TransactionNum is dropped without copying its values into TransactionNumber, so
            // existing transaction numbers are lost on upgrade.
            DropColumn("dbo.ArPayments", "TransactionNum");
        }
        
        public override void Down()
        {
            // TransactionNum comes back as an empty nullable column, and values in
            // TransactionNumber are not moved back before that column is dropped.
            AddColumn("dbo.ArPayments", "TransactionNum", c => c.String());
            // Foreign keys must go first, because ApPayments cannot be dropped while line items
            // still reference it.
            DropForeignKey("dbo.ApPaymentLineItems", "Vendor_ServiceDbId", "dbo.Vendors");
            DropForeignKey("dbo.ApPaymentLineItems", "ApPayment_ServiceDbId", "dbo.ApPayments");
            DropForeignKey("dbo.ApPaymentLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices");
            DropIndex("dbo.ApPaymentLineItems", new[] { "ApPayment_ServiceDbId" });
            DropIndex("dbo.ApPaymentLineItems", new[] { "Vendor_ServiceDbId" });
            DropIndex("dbo.ApPaymentLineItems", new[] { "ApInvoice_ServiceDbId" });
            DropColumn("dbo.ArPayments", "AchPaymentBatchNumber");
            DropColumn("dbo.ArPayments", "TransactionNumber");
            DropColumn("dbo.ArPayments", "AccountPaymentReference");
            // ApPayments can be dropped before ApPaymentLineItems only because its foreign key was
            // removed above.
            DropTable("dbo.ApPayments");
            DropTable("dbo.ApPaymentLineItems");
        }
    }
}
