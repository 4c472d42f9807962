/*
 * An Entity Framework 6 code-first migration that adds three accounts-payable tables, each keyed
 * by an identity int ServiceDbId. Up creates distributions as a standalone table, then batches,
 * then invoices, which point to batches through a nullable foreign key. Down undoes this in
 * reverse dependency order. The designer half of this partial class supplies the migration id and
 * the resource-stored target model that Entity Framework uses to order and compare migrations.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddApModels : DbMigration
    {
        public override void Up()
        {
            // Distributions have no foreign key in this migration, so they are linked to neither
            // invoices nor batches at the database level.
            CreateTable(
                "dbo.ApInvoiceDistributions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Description = c.String(),
                        GlaccountSuffix = c.String(),
                        Offset = c.String(),
                        ProjectCode = c.String(),
                        OrganizationCode = c.String(),
                        UserCode = c.String(),
                        PhaseCode = c.String(),
                        TransactionCode = c.String(),
                        ResourceType = c.String(),
                        EquipType = c.String(),
                        LineAmount = c.Int(nullable: false),
                        ProjectDate = c.DateTime(nullable: false),
                        TransactionDate = c.DateTime(nullable: false),
                        TransQuantity = c.Int(),
                        TransReference = c.String(maxLength: 128),
                        BillingFlag = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Batches are the parent side of the only relationship created here; the invoices
            // table's foreign key refers to this table's ServiceDbId.
            CreateTable(
                "dbo.ApInvoiceBatches",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        BatchControl = c.String(),
                        BatchCode = c.String(),
                        SourceCode = c.String(),
                        BankCode = c.String(),
                        RoutingListCode = c.String(),
                        PostingStatus = c.Int(nullable: false),
                        BatchDate = c.DateTime(nullable: false),
                        PostingDate = c.DateTime(nullable: false),
                        TotalHashControl = c.Int(),
                        BatchReference = c.String(maxLength: 128),
                        ModifiedByOsUser = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // ApInvoiceBatch_ServiceDbId is nullable, so an invoice can exist without a batch. No
            // cascade delete is requested, so the database blocks deleting a batch that invoices
            // still reference. The index supports lookups of a batch's invoices.
            CreateTable(
                "dbo.ApInvoices",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorCode = c.String(),
                        OrderNo = c.String(),
                        VendorInvoice = c.String(),
                        GstAssestRule = c.String(),
                        ExpenseAccount = c.String(),
                        Description = c.String(),
                        Reference = c.String(),
                        Amount = c.Int(nullable: false),
                        InvoiceDate = c.DateTime(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        InvoiceNo = c.Int(),
                        DocumentNo = c.String(maxLength: 128),
                        HoldPayment = c.Boolean(nullable: false),
                        ApInvoiceBatch_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ApInvoiceBatches", t => t.ApInvoiceBatch_ServiceDbId)
                .Index(t => t.ApInvoiceBatch_ServiceDbId);
            
        }
        
        /// <summary>
        /// Steps run in reverse of Up so that no table is dropped while something still depends on
        /// it.
        /// </summary>
        public override void Down()
        {
            // The constraint must go first; with it still in place, dropping ApInvoiceBatches
            // would fail.
            DropForeignKey("dbo.ApInvoices", "ApInvoiceBatch_ServiceDbId", "dbo.ApInvoiceBatches");
            DropIndex("dbo.ApInvoices", new[] { "ApInvoiceBatch_ServiceDbId" });
            // Invoices, the child table, are dropped before their parent batches.
            DropTable("dbo.ApInvoices");
            DropTable("dbo.ApInvoiceBatches");
            // Distributions have no dependents, so their position among the drops is free.
            DropTable("dbo.ApInvoiceDistributions");
        }
    }
}
