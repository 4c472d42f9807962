/*
 * Entity Framework migration adding two integer columns to ArPayments; Down removes them in
 * reverse order.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class _101517_ArPaymentUpdates : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ArPayments", "AccountNumber", c => c.Int());
            // Unlike AccountNumber, PaymentType is required, so every existing row must receive a
            // value.
            AddColumn("dbo.ArPayments", "PaymentType", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ArPayments", "PaymentType");
            DropColumn("dbo.ArPayments", "AccountNumber");
        }
    }
}
