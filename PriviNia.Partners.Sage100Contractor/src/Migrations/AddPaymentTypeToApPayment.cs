/*
 * Adds a nullable text PaymentType column to ApPayments, which Down drops again.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPaymentTypeToApPayment : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApPayments", "PaymentType", c => c.String());
        }
        
        /// <summary>
        /// Dropping the column loses any stored payment types.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.ApPayments", "PaymentType");
        }
    }
}
