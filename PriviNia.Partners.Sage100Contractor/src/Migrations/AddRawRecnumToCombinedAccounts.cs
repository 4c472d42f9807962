namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddRawRecnumToCombinedAccounts : DbMigration
    {
        public override void Up()
        {
            // Existing rows also get this non-null column, so they need a value for RecordNumber
            // when it is added.
            this.AddColumn("dbo.CombinedLedgerAccounts", "RecordNumber", c => c.Long(nullable: false));
            AlterColumn("dbo.CombinedLedgerAccounts", "AccountNum", c => c.String());
        }
        
        public override void Down()
        {
            // Turning AccountNum back into a non-null long fails while any row holds a null or
            // non-numeric value.
            this.AlterColumn("dbo.CombinedLedgerAccounts", "AccountNum", c => c.Long(nullable: false));
            this.DropColumn("dbo.CombinedLedgerAccounts", "RecordNumber");
        }
    }
}
