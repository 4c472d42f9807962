/*
 * Replaces the separate accounts-payable payment line-item table with extra columns on ApPayments.
 * Up adds transaction, discount and credit columns plus three required reference columns, each
 * with its own index and foreign key. It then drops the SubAccountNum column and the line-item
 * table. Down undoes these steps in reverse order and rebuilds the line-item table empty. The
 * partial class pairs with metadata that gives Entity Framework this migration's Id and Target
 * model.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeApPayments : DbMigration
    {
        /// <summary>
        /// The line-item table's foreign keys and indexes are removed first, and the table itself
        /// is dropped last, after ApPayments has its new columns and constraints.
        /// </summary>
        public override void Up()
        {
            DropForeignKey("dbo.ApPaymentLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices");
            DropForeignKey("dbo.ApPaymentLineItems", "ApPayment_ServiceDbId", "dbo.ApPayments");
            DropForeignKey("dbo.ApPaymentLineItems", "Vendor_ServiceDbId", "dbo.Vendors");
            DropIndex("dbo.ApPaymentLineItems", new[] { "ApInvoice_ServiceDbId" });
            DropIndex("dbo.ApPaymentLineItems", new[] { "Vendor_ServiceDbId" });
            DropIndex("dbo.ApPaymentLineItems", new[] { "ApPayment_ServiceDbId" });
            // The nullable columns added here start as NULL on existing payment rows; no values
            // are copied in from the line items.
            AddColumn("dbo.ApPayments", "Note", c => c.String());
            AddColumn("dbo.ApPayments", "TransactionDate", c => c.DateTime());
            AddColumn("dbo.ApPayments", "TransactionNumber", c => c.String());
            AddColumn("dbo.ApPayments", "DiscountTaken", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ApPayments", "CreditTaken", c => c.Decimal(precision: 18, scale: 2));
            // These three reference columns are non-nullable ints, unlike the nullable columns
            // above. Each gets an index and a foreign key below.
            AddColumn("dbo.ApPayments", "VendorSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.ApPayments", "ApInvoiceSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.ApPayments", "LedgerAccountSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.ApPayments", "VendorSdbId");
            CreateIndex("dbo.ApPayments", "ApInvoiceSdbId");
            CreateIndex("dbo.ApPayments", "LedgerAccountSdbId");
            // With cascadeDelete, deleting an invoice, ledger account or vendor also deletes every
            // ApPayments row that references it.
            AddForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.ApPayments", "LedgerAccountSdbId", "dbo.LedgerAccounts", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.ApPayments", "VendorSdbId", "dbo.Vendors", "ServiceDbId", cascadeDelete: true);
            // The column is dropped with its data. Down re-adds it as a nullable int, but its old
            // values do not come back.
            DropColumn("dbo.ApPayments", "SubAccountNum");
            // The table and all its rows are discarded here. Down recreates only the empty
            // structure.
            DropTable("dbo.ApPaymentLineItems");
        }
        
        /// <summary>
        /// Reverses Up step by step, so running Up and then Down keeps the schema shape but not the
        /// dropped data.
        /// </summary>
        public override void Down()
        {
            // The table is recreated first so that the index and foreign-key calls at the end of
            // Down have a table to act on.
            CreateTable(
                "dbo.ApPaymentLineItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ApPaymentServiceId = c.Int(),
                        ApInvoiceServiceId = c.Int(),
                        VendorServiceId = c.Int(),
                        ServiceInvoiceId = c.String(),
                        VendorNumber = c.String(),
                        AccountNumber = c.Int(),
                        OriginalPurchaseAmount = c.Decimal(precision: 18, scale: 2),
                        PostDate = c.DateTime(nullable: false),
                        AmountPaid = c.Decimal(precision: 18, scale: 2),
                        DiscountAmount = c.Decimal(precision: 18, scale: 2),
                        ApInvoice_ServiceDbId = c.Int(),
                        Vendor_ServiceDbId = c.Int(),
                        ApPayment_ServiceDbId = c.Int(),
                        ServiceId = c.Int(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        LastModified = c.DateTime(nullable: false),
                        SyncStatus = c.Int(),
                        ExternalId = c.String(maxLength: 128),
                        IsDeleted = c.Boolean(nullable: false),
                        SyncMessage = c.String(),
                        Notes = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.ApPayments", "SubAccountNum", c => c.Int());
            // The foreign keys and indexes on the new columns must be removed before those columns
            // can be dropped.
            DropForeignKey("dbo.ApPayments", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.ApPayments", "LedgerAccountSdbId", "dbo.LedgerAccounts");
            DropForeignKey("dbo.ApPayments", "ApInvoiceSdbId", "dbo.ApInvoices");
            DropIndex("dbo.ApPayments", new[] { "LedgerAccountSdbId" });
            DropIndex("dbo.ApPayments", new[] { "ApInvoiceSdbId" });
            DropIndex("dbo.ApPayments", new[] { "VendorSdbId" });
            DropColumn("dbo.ApPayments", "LedgerAccountSdbId");
            DropColumn("dbo.ApPayments", "ApInvoiceSdbId");
            DropColumn("dbo.ApPayments", "VendorSdbId");
            DropColumn("dbo.ApPayments", "CreditTaken");
            DropColumn("dbo.ApPayments", "DiscountTaken");
            DropColumn("dbo.ApPayments", "TransactionNumber");
            DropColumn("dbo.ApPayments", "TransactionDate");
            DropColumn("dbo.ApPayments", "Note");
            // Indexes and keys for the recreated table are restored last. Its three link columns
            // are nullable, and the keys are added without cascadeDelete.
            CreateIndex("dbo.ApPaymentLineItems", "ApPayment_ServiceDbId");
            CreateIndex("dbo.ApPaymentLineItems", "Vendor_ServiceDbId");
            CreateIndex("dbo.ApPaymentLineItems", "ApInvoice_ServiceDbId");
            AddForeignKey("dbo.ApPaymentLineItems", "Vendor_ServiceDbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.ApPaymentLineItems", "ApPayment_ServiceDbId", "dbo.ApPayments", "ServiceDbId");
            AddForeignKey("dbo.ApPaymentLineItems", "ApInvoice_ServiceDbId", "dbo.ApInvoices", "ServiceDbId");
        }
    }
}
