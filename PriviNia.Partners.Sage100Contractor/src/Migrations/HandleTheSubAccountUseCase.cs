/*
 * Gives both payable and receivable payments an optional link to a ledger subaccount by its
 * ServiceDbId, with an index on each new column.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class HandleTheSubAccountUseCase : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing payments keep NULL and the keys hold without any
            // fill.
            AddColumn("dbo.ApPayments", "LedgerSubaccountSdbId", c => c.Int());
            AddColumn("dbo.ArPayments", "LedgerSubaccountSdbId", c => c.Int());
            CreateIndex("dbo.ApPayments", "LedgerSubaccountSdbId");
            CreateIndex("dbo.ArPayments", "LedgerSubaccountSdbId");
            AddForeignKey("dbo.ApPayments", "LedgerSubaccountSdbId", "dbo.LedgerSubaccounts", "ServiceDbId");
            AddForeignKey("dbo.ArPayments", "LedgerSubaccountSdbId", "dbo.LedgerSubaccounts", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Down runs in the reverse order of Up, keys then indexes then columns, because a
            // column can't be dropped while a key or index uses it.
            DropForeignKey("dbo.ArPayments", "LedgerSubaccountSdbId", "dbo.LedgerSubaccounts");
            DropForeignKey("dbo.ApPayments", "LedgerSubaccountSdbId", "dbo.LedgerSubaccounts");
            DropIndex("dbo.ArPayments", new[] { "LedgerSubaccountSdbId" });
            DropIndex("dbo.ApPayments", new[] { "LedgerSubaccountSdbId" });
            DropColumn("dbo.ArPayments", "LedgerSubaccountSdbId");
            DropColumn("dbo.ApPayments", "LedgerSubaccountSdbId");
        }
    }
}
