namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddLedgerTransactions : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddLedgerTransactions));
        
        string IMigrationMetadata.Id
        {
            get { return "201711222208215_AddLedgerTransactions"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.LedgerTransactionLineItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Note = c.String(),
                        AccountInternalId = c.Int(nullable: false),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AccountingYear = c.Int(nullable: false),
                        Account_Id = c.Int(nullable: false),
                        LedgerTransaction_Id = c.Int(nullable: false),
                        Subaccount_Id = c.Int(nullable: false),
                        TransactionDate = c.DateTime(nullable: false),
                        PostedDate = c.DateTime(nullable: false),
                        SubaccountInternalId = c.Int(),
                        AccountNumber = c.String(maxLength: 128),
                        VoidedLocked = c.Boolean(nullable: false),
                        Remarks = c.String(),
                        ReferenceDocument = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.LedgerAccounts", t => t.Account_Id, cascadeDelete: true)
                .ForeignKey("dbo.LedgerTransactions", t => t.LedgerTransaction_Id, cascadeDelete: true)
                .ForeignKey("dbo.LedgerSubaccounts", t => t.Subaccount_Id, cascadeDelete: true)
                .Index(t => t.LedgerTransaction_Id)
                .Index(t => t.Account_Id)
                .Index(t => t.Subaccount_Id);
            
            CreateTable(
                "dbo.LedgerTransactions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        TransactionDate = c.DateTime(nullable: false),
                        Description = c.String(),
                        AccountingPeriod = c.Int(nullable: false),
                        PostedDate = c.DateTime(nullable: false),
                        LastActionDate = c.DateTime(nullable: false),
                        ReferenceNumberAsInt = c.Int(),
                        ReferenceNumber = c.String(maxLength: 128),
                        EndOfYear = c.Boolean(nullable: false),
                        SourceLedgerCode = c.String(),
                        LocationId = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.LedgerTransactionLineItems", "Subaccount_Id", "dbo.LedgerSubaccounts");
            DropForeignKey("dbo.LedgerTransactionLineItems", "LedgerTransaction_Id", "dbo.LedgerTransactions");
            DropForeignKey("dbo.LedgerTransactionLineItems", "Account_Id", "dbo.LedgerAccounts");
            DropIndex("dbo.LedgerTransactionLineItems", new[] { "Subaccount_Id" });
            DropIndex("dbo.LedgerTransactionLineItems", new[] { "Account_Id" });
            DropIndex("dbo.LedgerTransactionLineItems", new[] { "LedgerTransaction_Id" });
            DropTable("dbo.LedgerTransactions");
            DropTable("dbo.LedgerTransactionLineItems");
        }
    }
}
