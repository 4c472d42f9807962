namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;

    public sealed partial class ArInvoiceId_Remove : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.ArPayments", "ArInvoiceId");
        }

        public override void Down()
        {
            AddColumn("dbo.ArPayments", "ArInvoiceId", c => c.Guid(nullable: false));
        }
    }
}
