/*
 * Entity Framework migration that changes the type of ArPayments.AccountPaymentReference between
 * Guid and string.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class _101617_ArPayment : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ArPayments", "AccountPaymentReference", c => c.String());
        }
        
        public override void Down()
        {
            // Reverting fails if any stored text is not a valid GUID.
            AlterColumn("dbo.ArPayments", "AccountPaymentReference", c => c.Guid());
        }
    }
}
