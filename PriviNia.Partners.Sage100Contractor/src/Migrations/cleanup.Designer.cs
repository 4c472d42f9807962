namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;

    public sealed partial class cleanup : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.ArPayments", "ArPaymentId");
        }

        public override void Down()
        {
            AddColumn("dbo.ArPayments", "ArPaymentId", c => c.Guid(nullable: false));
        }
    }
}
