/*
 * Makes a line item's subaccount link optional, and Down restores it as required with cascade
 * delete.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemoveRequiredSubAccountFromLedgerTransactionItem : DbMigration
    {
        public override void Up()
        {
            // The key and index are dropped before the type change and then rebuilt on the
            // nullable column.
            DropForeignKey("dbo.LedgerTransactionLineItems", "Subaccount_Id", "dbo.LedgerSubaccounts");
            DropIndex("dbo.LedgerTransactionLineItems", new[] { "Subaccount_Id" });
            AlterColumn("dbo.LedgerTransactionLineItems", "Subaccount_Id", c => c.Int());
            CreateIndex("dbo.LedgerTransactionLineItems", "Subaccount_Id");
            // Without cascadeDelete, deleting a subaccount that line items still reference now
            // fails instead of removing those items.
            AddForeignKey("dbo.LedgerTransactionLineItems", "Subaccount_Id", "dbo.LedgerSubaccounts", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.LedgerTransactionLineItems", "Subaccount_Id", "dbo.LedgerSubaccounts");
            DropIndex("dbo.LedgerTransactionLineItems", new[] { "Subaccount_Id" });
            // No line item may hold a NULL subaccount at this point, or the change to non-nullable
            // fails.
            AlterColumn("dbo.LedgerTransactionLineItems", "Subaccount_Id", c => c.Int(nullable: false));
            CreateIndex("dbo.LedgerTransactionLineItems", "Subaccount_Id");
            AddForeignKey("dbo.LedgerTransactionLineItems", "Subaccount_Id", "dbo.LedgerSubaccounts", "ServiceDbId", cascadeDelete: true);
        }
    }
}
