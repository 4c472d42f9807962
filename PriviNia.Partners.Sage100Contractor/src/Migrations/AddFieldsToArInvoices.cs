namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddFieldsToArInvoices : DbMigration
    {
        public override void Up()
        {
            // All new columns are nullable strings, so existing rows need no default value.
            AddColumn("dbo.ArInvoices", "PaidAmount", c => c.String());
            AddColumn("dbo.ArInvoices", "InvoiceTotal", c => c.String());
            AddColumn("dbo.ArInvoices", "AccountingPeriod", c => c.String());
            AddColumn("dbo.ArInvoices", "EntryDate", c => c.String());
            AddColumn("dbo.ArInvoices", "PaidTotal", c => c.String());
            AddColumn("dbo.ArInvoices", "PostingYear", c => c.String());
            // Dropping the column discards its data. Down re-adds the column empty, so a rollback
            // does not bring back the old values.
            DropColumn("dbo.ArInvoices", "SalesTaxDistrictRef");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ArInvoices", "SalesTaxDistrictRef", c => c.String());
            DropColumn("dbo.ArInvoices", "PostingYear");
            DropColumn("dbo.ArInvoices", "PaidTotal");
            DropColumn("dbo.ArInvoices", "EntryDate");
            DropColumn("dbo.ArInvoices", "AccountingPeriod");
            DropColumn("dbo.ArInvoices", "InvoiceTotal");
            DropColumn("dbo.ArInvoices", "PaidAmount");
        }
    }
}
