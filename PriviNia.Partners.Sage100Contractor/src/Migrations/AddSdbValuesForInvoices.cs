/*
 * Relinks the ArPayments table: Up adds a nullable LedgerAccountSdbId column, indexes it and the
 * existing ClientSdbId, ties both by foreign key to ServiceDbId in LedgerAccounts and Clients,
 * then drops ClientRecNum; Down undoes these steps.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSdbValuesForInvoices : DbMigration
    {
        public override void Up()
        {
            // Nullable, so existing rows get null and still pass the new foreign key.
            AddColumn("dbo.ArPayments", "LedgerAccountSdbId", c => c.Int());
            CreateIndex("dbo.ArPayments", "ClientSdbId");
            CreateIndex("dbo.ArPayments", "LedgerAccountSdbId");
            AddForeignKey("dbo.ArPayments", "ClientSdbId", "dbo.Clients", "ServiceDbId");
            AddForeignKey("dbo.ArPayments", "LedgerAccountSdbId", "dbo.LedgerAccounts", "ServiceDbId");
            DropColumn("dbo.ArPayments", "ClientRecNum");
        }
        
        public override void Down()
        {
            // ClientRecNum returns empty; its old values are not restored.
            AddColumn("dbo.ArPayments", "ClientRecNum", c => c.Int());
            // Keys and indexes go first so the column can be dropped.
            DropForeignKey("dbo.ArPayments", "LedgerAccountSdbId", "dbo.LedgerAccounts");
            DropForeignKey("dbo.ArPayments", "ClientSdbId", "dbo.Clients");
            DropIndex("dbo.ArPayments", new[] { "LedgerAccountSdbId" });
            DropIndex("dbo.ArPayments", new[] { "ClientSdbId" });
            DropColumn("dbo.ArPayments", "LedgerAccountSdbId");
        }
    }
}
