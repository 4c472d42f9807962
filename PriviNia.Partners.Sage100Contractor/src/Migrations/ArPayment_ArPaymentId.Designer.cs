namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;

    public sealed partial class ArPayment_ArPaymentId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ArPayments", "ArPaymentId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ArPayments", "ArPaymentId");
        }
    }
}
