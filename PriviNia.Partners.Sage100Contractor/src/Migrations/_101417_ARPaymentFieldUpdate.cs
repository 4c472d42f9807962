/*
 * Entity Framework migration adding one column to ArPayments, reversed by Down.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class _101417_ARPaymentFieldUpdate : DbMigration
    {
        public override void Up()
        {
            // Nullable int, so existing rows simply get null.
            AddColumn("dbo.ArPayments", "ClientSdbId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ArPayments", "ClientSdbId");
        }
    }
}
