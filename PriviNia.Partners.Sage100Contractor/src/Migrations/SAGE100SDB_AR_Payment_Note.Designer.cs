namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;

    public sealed partial class SAGE100SDB_AR_Payment_Note : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ArPayments", "Note", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ArPayments", "Note");
        }
    }
}
