namespace PriviNia.Partners.Sage100Contractor.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ArPayments : System.Data.Entity.Migrations.DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata {

        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(ArPayments));

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id {
            get { return "201704212003177_ArPayments"; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source {
            get { return null; }
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target {
            get { return this.Resources.GetString("Target"); }
        }

        public override void Up() {
            CreateTable(
                "dbo.ArPayments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.Guid(),
                        ArInvoiceSdbId = c.Int(),
                        CheckNumber = c.String(),
                        Description = c.String(),
                        CheckDate = c.DateTime(),
                        TransactionType = c.Int(),
                        CheckAmount = c.Decimal(precision: 18, scale: 2),
                        DiscountAmount = c.Decimal(precision: 18, scale: 2),
                        RetentionAmount = c.Decimal(precision: 18, scale: 2),
                        InvoiceDate = c.Int(),
                        YearEndNumber = c.Int(),
                        BillNumber = c.Int(),
                        PaymentCancelled = c.Int(nullable: false),
                        SourceDateTime = c.DateTime(nullable: false),
                        SyncedDateTime = c.DateTime(nullable: false),
                        JobId = c.Int(),
                        IntegrationId = c.String(maxLength: 128),
                        ApplyDiscountTaken = c.Boolean(nullable: false),
                        PostingSequence = c.String(),
                        Notes = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ArInvoices", t => t.ArInvoiceSdbId)
                .Index(t => t.ArInvoiceSdbId);
            
        }
        
        public override void Down() {
            DropForeignKey("dbo.ArPayments", "ArInvoiceSdbId", "dbo.ArInvoices");
            DropIndex("dbo.ArPayments", new[] { "ArInvoiceSdbId" });
            DropTable("dbo.ArPayments");
        }
    }
}
